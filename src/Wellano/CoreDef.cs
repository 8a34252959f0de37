/*
 * Collects the framework's shared constants: PlayerPrefs keys and the login date format, Resources
 * paths and editor menu names built by concatenation, fade times, an event priority, canvas
 * hierarchy paths and error messages.
 */
using System;

namespace Wellano
{
	public static class CoreDef
	{
		////////////////////////////////////////////////////////////////
		// PlayerPrefs

		public const string PP_KEY_APPLICATION_OPEN_COUNT = "application_open_count";
		/// <summary>
		/// Last login date and run lengths are stored under these keys as given; only the
		/// open-count key is hashed before use.
		/// </summary>
		public const string PP_KEY_LAST_LOGIN_DATE = "last_login_date";
		public const string PP_KEY_CONTINUOUS_LOGIN = "continuous_login";
		public const string PP_KEY_MAX_CONTINUOUS_LOGIN = "max_continuous_login";
		/// <summary>
		/// Read and written with the invariant culture, so the stored date text does not depend on
		/// the device locale.
		/// </summary>
		public const string FORMAT_LOGIN_DATE = "yyyy-MM-dd";


		////////////////////////////////////////////////////////////////
		// Path

		public const string PATH_RESOURCES_SETTINGS_ROOT = "Settings/";

		public const string MENU_NAME_ROOT                  = "Wellano Framework/";
		/// <summary>
		/// Settings menu names append a file name to this prefix, the same file names used for the
		/// Resources paths.
		/// </summary>
		public const string MENU_NAME_SETTINGS_ROOT         = "Wellano Framework/Settings/";

		////////////////////////////////////////////////////////////////
		// Settings

		public const string FILE_NAME_WELLANO_SETTINGS = "CoreSettings";
		/// <summary>
		/// Evaluates to Settings/CoreSettings, the path CoreBehaviour passes to Resources.Load.
		/// </summary>
		public const string PATH_RESOURCES_WELLANO_SETTINGS = PATH_RESOURCES_SETTINGS_ROOT + FILE_NAME_WELLANO_SETTINGS;
		public const string MENU_NAME_WELLANO_SETTINGS = MENU_NAME_SETTINGS_ROOT + FILE_NAME_WELLANO_SETTINGS;

		public const string FILE_NAME_ORCHESTRA_SETTINGS = "OrchestraSettings";
		public const string PATH_RESOURCES_ORCHESTRA_SETTINGS = PATH_RESOURCES_SETTINGS_ROOT + FILE_NAME_ORCHESTRA_SETTINGS;
		public const string MENU_NAME_ORCHESTRA_SETTINGS = MENU_NAME_SETTINGS_ROOT + FILE_NAME_ORCHESTRA_SETTINGS;

		public const string FILE_NAME_SCREEN_SETTINGS = "ScreenSettings";
		public const string PATH_RESOURCES_SCREEN_SETTINGS = PATH_RESOURCES_SETTINGS_ROOT + FILE_NAME_SCREEN_SETTINGS;
		public const string MENU_NAME_SCREEN_SETTINGS = MENU_NAME_SETTINGS_ROOT + FILE_NAME_SCREEN_SETTINGS;

		////////////////////////////////////////////////////////////////
		// Composition

		public const string FILE_NAME_COMPOSITION = "Composition";
		/// <summary>
		/// Used here only to build MENU_NAME_COMPOSITION.
		/// </summary>
		public const string PATH_RESOURCES_COMPOSITIONS_ROOT = "Compositions/";
		/// <summary>
		/// Built from MENU_NAME_ROOT rather than MENU_NAME_SETTINGS_ROOT, giving Wellano
		/// Framework/Compositions/Composition.
		/// </summary>
		public const string MENU_NAME_COMPOSITION = MENU_NAME_ROOT + "Compositions/" + FILE_NAME_COMPOSITION;

		public const string FIRST_COMPOSITION_NAME = "Boot";


		////////////////////////////////////////////////////////////////
		// Fade

		public const float EPSILON_FADE_TIME = 0.001f;
		public const float DEFAULT_FADE_TIME = 0.16f;

		////////////////////////////////////////////////////////////////
		// Layout

		public const double OVER_FULL_HD_SCREEN_RATIO = 1.78f;


		////////////////////////////////////////////////////////////////
		// Scene

		public const int ROOT_OBJECT_LIMITED_NUM = 1;


		////////////////////////////////////////////////////////////////
		// Event priority

		public const int ORIENTATION_CHANGED_EVENT_PRIORITY = 100;


		////////////////////////////////////////////////////////////////
		// Canvas 構成

		public const string CANVAS_ROOT_GAMEOBJECT_PATH = "Canvas";
		/// <summary>
		/// Each path extends the previous one, so ViewArea, its height adjuster and its width
		/// adjuster form one nested chain under Canvas.
		/// </summary>
		public const string VIEW_AREA_GAMEOBJECT_PATH = "Canvas/ViewArea";
		public const string VIEW_AREA_HEIGHT_GAMEOBJECT_PATH = "Canvas/ViewArea/ViewAreaAdjustHeight";
		public const string VIEW_AREA_WIDTH_GAMEOBJECT_PATH = "Canvas/ViewArea/ViewAreaAdjustHeight/ViewAreaAdjustWidth";


		////////////////////////////////////////////////////////////////
		// エラー文

		public const string ERROR_CORE_SCENE_NOT_EXIST = "コアシーンが存在しません.";
		public const string ERROR_DEFAULT_OBJECTS_NOT_FOUND = "標準で必要なゲームオブジェクトが存在しません.";
		public const string ERROR_ROOT_OBJECT_EXCEEDS_LIMIT = "ルートオブジェクトが上限を超えています.";


		/// <summary>
		/// Static readonly because typeof cannot appear in a const; it is the same interface the
		/// Core and CoreBehaviour lookups require of T.
		/// </summary>
		public static readonly Type BASE_ACCESS_INTERFACE_TYPE = typeof(ISemiSingletonPass);
	}


}
