/*
 * Rotates two pools of Admob rectangle ads, showing a trap rectangle on every trapInterval-th Show
 * call and a normal one otherwise. Init builds both pools, creating, loading and hiding each
 * rectangle at once, and Exit destroys them. Show counts calls in showCount, picks a pool and
 * advances that pool's index round-robin; Hide hides the current rectangle of each pool. Init must
 * run before Show or Hide, with a positive trapInterval. Show needs at least one rectangle in the
 * pool it picks, and Hide needs one in both pools.
 */
using Wellano.Xeno.Domain;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class TrapRectangle : IAddOn
    {
        int numRectangleTraps = 0;
        int trapIndex = 0;
        int numRectangleNormals = 0;
        int normalIndex = 0;

        IRectangle[] rectangleTraps;
        IRectangle[] rectangleNormals;
        int trapInterval;
        int showCount = 0;

        public void Enter()
        {
            // Resets the counters and indexes only; the rectangle arrays are kept until Exit or
            // the next Init.
            numRectangleTraps = 0;
            numRectangleNormals = 0;
            showCount = 0;
            trapIndex = 0;
            normalIndex = 0;
        }
        public void Exit()
        {
            // The rectangles are native ad views, so they go with the add-on.
            foreach (var rectangle in rectangleTraps ?? new IRectangle[0]) rectangle.Destroy();
            foreach (var rectangle in rectangleNormals ?? new IRectangle[0]) rectangle.Destroy();
        }
        
        public void Init(int trapInterval, int numRectangleTraps, AdBannerPosition positionTrap, int numRectangleNormals, AdBannerPosition positionNormal)
        {
            // A second Init replaces the rectangles of the first.
            Exit();
            this.trapInterval = trapInterval;

            this.numRectangleTraps = numRectangleTraps;
            this.numRectangleNormals = numRectangleNormals;

            rectangleTraps = new IRectangle[numRectangleTraps];
            rectangleNormals = new IRectangle[numRectangleNormals];
            for (int i = 0; i < numRectangleTraps; i++)
            {
                rectangleTraps[i] = CreateRectangle(positionTrap);
            }
            for (int i = 0; i < numRectangleNormals; i++)
            {
                rectangleNormals[i] = CreateRectangle(positionNormal);
            }
        }

        IRectangle CreateRectangle(AdBannerPosition position)
        {
            // Each rectangle is a separate RectangleAdmob, not the domain's registered IRectangle,
            // and Enter binds it to the Ads domain before use.
            IRectangle result = new RectangleAdmob();
            result.Enter(Core.Get<Ads>());

            result.Create(position);
            result.Load();
            // Hidden right after Load so the rectangle stays invisible until Show picks it.
            result.Hide();

            return result;
        }

        /// <summary>
        /// Looks one call ahead: with trapInterval 3 and showCount 2, (2 + 1) % 3 is 0, so the next
        /// Show is a trap.
        /// </summary>
        public bool IsNextTrap { get { return (showCount + 1) % trapInterval == 0; } }

        public bool Show()
        {
            showCount++;

            // With trapInterval 3, calls 1 and 2 show normals, call 3 a trap, calls 4 and 5
            // normals, and call 6 a trap.
            bool isTrap = showCount % trapInterval == 0;
            if (isTrap)
            {
                ShowTrap();

                return isTrap;
            }

            ShowNormal();

            return isTrap;
        }

        public void ShowTrap()
        {
            // The index advances before showing, so with three traps the order after Enter is 1,
            // 2, 0, 1 and so on; with one trap it stays at 0.
            trapIndex++;
            if(trapIndex >= numRectangleTraps)
            {
                trapIndex = 0;
            }

            rectangleTraps[trapIndex].Show();
        }

        public void ShowNormal()
        {
            normalIndex++;
            if (normalIndex >= numRectangleNormals)
            {
                normalIndex = 0;
            }

            rectangleNormals[normalIndex].Show();
        }

        public void Hide()
        {
            HideTrap();
            HideNormal();
        }

        void HideTrap()
        {
            // Hides the rectangle last shown from this pool, or index 0 if none has been shown
            // since Enter.
            rectangleTraps[trapIndex].Hide();
        }

        void HideNormal()
        {
            rectangleNormals[normalIndex].Hide();
        }
    }
}
