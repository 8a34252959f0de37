/*
 * Replaces the screen domain's interior or exterior layout value, and each setter returns the
 * previous value so a caller can restore it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Wellano
{
	public class ManageScreenLayout : UnitUseCase<IScreenDomain>
	{
		public ScreenInteriorLayout SetInteriorLayout(ScreenInteriorLayout interiorLayout)
		{
			ScreenInteriorLayout lastInteriorLayout = domain.InteriorLayout;
			domain.InteriorLayout = interiorLayout;
			return lastInteriorLayout;
		}

		/// <summary>
		/// MoveViewArea calls this after positioning the view area, so the stored layout follows
		/// each move.
		/// </summary>
		public ScreenExteriorLayout SetExteriorLayout(ScreenExteriorLayout exteriorLayout)
		{
			ScreenExteriorLayout lastExteriorLayout = domain.ExteriorLayout;
			domain.ExteriorLayout = exteriorLayout;
			return lastExteriorLayout;
		}
	}
}
