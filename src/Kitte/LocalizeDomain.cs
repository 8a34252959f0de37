/*
 * Serves UI strings in Japanese or English, choosing by the device's system language on every
 * call. Callers pass a LocalizeTextIdentifier, which is cast to an int and used as an index into
 * one of two parallel string arrays.
 */
using UnityEngine;

using Wellano.Mies;
using Wellano;

namespace Kitte
{
    public class LocalizeDomain : SemiSingletonDomain<Localize>, ILocalize, ISemiSingletonPass
    {
        /// <summary>
        /// Both arrays hold 24 entries and are read by the same index, so an entry added or moved
        /// in one must be added or moved at the same position in the other. ScreenTutorial reads
        /// consecutive runs from a start id, so the order within a run also matters.
        /// </summary>
        private string[] jpTexts = new[]
        {
            "目標分割数",
            "ヒント",
            "1つ戻る",
            "やり直し",
            "チュートリアル",
            "目標の分割数になるように\n図形を切ってください",
            "動画を視聴すると\nヒントを見ることができます",
            "1つ戻ったり",
            "最初からやり直し\nすることもできます",
            "面積が等分に近くなるほど\nスコアが高くなります！\n\nパーフェクト目指して\n切ってください！",
            "いまの面積",
            "目標の面積",
            "1つ戻る",
            "やり直し",
            "チュートリアル",
            "現在の面積を",
            "目標の面積まで\n切り取ってください",
            "1つ戻ったり",
            "最初からやり直し\nすることもできます",
            "面積が目標に近いほど\nスコアが高くなります！\n\nぴったりの面積を目指して\n切ってください！",
            "動画を見ると\nヒントを確認できます",
            "見る",
            "閉じる",
            "閉じる",
        };


        private string[] enTexts = new[]
        {
            "Target",
            "Hint",
            "Undo",
            "Reset",
            "Tutorial",
            "Cut the shape into\nthe target number of pieces.",
            "Watching ads\nallows you to see hints.",
            "You can also undo a cut...",
            "or start over\nfrom the beginning!",
            "The closer to\nequal your pieces are,\nthe higher your score!\n\nGo for the perfect cut!\nKitte!",
            "Current shape",
            "Target size",
            "Undo",
            "Reset",
            "Tutorial",
            "To take the current shape",
            "and cut it down to the target size.",
            "You can also undo a cut...",
            "or start over from the beginning!",
            "The closer to\nthe target you can get,\nthe higher your score!\n\nGo for the perfect size!\nKitte!",
            "Get Tips",
            "OK(Watch Ads)",
            "No,Thanks",
            "Close",
        };

        /// <summary>
        /// Any system language other than Japanese falls back to English. An index outside 0–23
        /// throws IndexOutOfRangeException.
        /// </summary>
        public string GetLocalizeText(int index)
        {
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                return jpTexts[index];
            }
            else
            {
                return enTexts[index];
            }
        }

        public bool IsJapanese
        {
            get
            {
                return Application.systemLanguage == SystemLanguage.Japanese;
            }
        }

        /// <summary>
        /// Relies on the enum's numeric values lining up with array positions; for example, an
        /// identifier whose value is 2 returns the third entry, "Undo" in English.
        /// </summary>
        public string GetLocalizeText(LocalizeTextIdentifier id)
        {
            return GetLocalizeText((int)id);
        }
    }
}
