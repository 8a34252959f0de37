/*
 * Lays out the 25 stage tiles of the selected level in rows of three by cloning a hidden template,
 * then sizes the content rect to fit them.
 */
using UnityEngine;
using UnityEngine.UI;

using Wellano;

namespace Kitte.ScreenStage
{
    public class StageItemList : MonoBehaviour
    {

        [SerializeField] RectTransform content;
        [SerializeField] GameObject prefabStageItem;

        Vector2 itemSize;

        private void Awake()
        {

            // The template's size is read before it is hidden. Each clone's anchored position is
            // offset from the template's own position.
            itemSize = prefabStageItem.GetComponent<RectTransform>().sizeDelta;
            prefabStageItem.SetActive(false);

        }

        public void CreateItems(KitteStage[] stages)
        {

            // Level L covers indices L*25 to L*25+24, so level 1 gives 25 to 49. The stages array
            // needs at least last elements.
            int first = Core.GetAO<StageManagement>().SelectedLevel * 25;
            int last = first + 25;

            float posY = 0f;

            for (int i = first; i < last; i += 3)
            {

                float posX = 0f;

                for (int j = 0; j < 3; j++)
                {

                    // 25 is not a multiple of 3, so 8 full rows hold 24 tiles and the ninth row
                    // holds one.
                    if (i + j >= last) break;

                    GameObject go = Instantiate(prefabStageItem, content);

                    go.GetComponent<RectTransform>().anchoredPosition += new Vector2(posX, posY);

                    go.GetComponent<StageItem>().SetInfo(i + j, stages[i + j]);

                    go.SetActive(true);

                    posX += itemSize.x + 18f;

                }

                posY -= itemSize.y + 90f;

            }

            // posY ends at minus the total row height. For 9 rows of height h, the content height
            // is 9*(h+90)+50.
            content.sizeDelta = new Vector2(
            content.sizeDelta.x,
            -posY + 50f
            );

        }

    }

}
