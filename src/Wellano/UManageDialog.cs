using UnityEngine;

namespace Wellano
{
    /// <summary>
    /// Dialogs open on Orchestra's urgent layer, above every screen, with the urgent touch blocker
    /// behind them so only the dialog takes touches.
    /// </summary>
    public class UManageDialog : UnitUseCase<Orchestra>
    {
        public GameObject CreateDialog(GameObject prefab)
        {
            this.domain.Behaviour.touchBlockerUrgent.Enable();
            return Object.Instantiate(prefab, this.domain.Behaviour.transformUrgent);
        }

        /// <summary>
        /// Only lifts the blocker; the dialog destroys itself.
        /// </summary>
        public void CloseDialog()
        {
            this.domain.Behaviour.touchBlockerUrgent.Disable();
        }
    }
}
