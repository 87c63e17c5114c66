/*
 * Defines a hint that is requested when the contracts limit is reached, together with a message
 * component that reports the current limit and leads the player to the contracts screen. The hint
 * supplies its event, id, title, icon and message asset, and OnEvent reacts by asking the hints
 * controller to show the hint under that same id.
 */
using Game;
using Game.Context;
using Game.Hints;
using UnityEngine;
using Utils;

namespace Mods.EndlessHints.Hints
{
    public class ContractLimitHint : AbstractEventHint
    {
        public CachedLocalizedString MenuTitle;
        /// <summary>
        /// Built when the hint object is constructed, so the localization controller in Ctx.Deps
        /// must already exist by then.
        /// </summary>
        private CachedLocalizedString title = new(Ctx.Deps.GameControllers.LocalizationController.TutorialTableReference, "hints_contractslimit_title");
        protected override string Event
        {
            get
            {
                return Ctx.Deps.EventManager.ContractsLimitReached;
            }
        }

        public override string Id
        {
            get
            {
                return "ContractLimitHint";
            }
        }
        public override string Title
        {
            get
            {
                return title.GetLocalizedString();
            }
        }

        public override string Icon
        {
            get
            {
                // The unicode character for the format icons.
                return "\uF28B";
            }
        }
        public override string MessageAddress
        {
            get
            {
                return "Assets/Mods/EndlessHints/Prefabs/Contracts Limit Hint Message.prefab";
            }
        }

        public ContractLimitHint(HintsController hintsController) : base(hintsController)
        {

        }
        /// <summary>
        /// The event arguments are ignored, so every firing of the event requests the hint again
        /// under the same id.
        /// </summary>
        protected override void OnEvent(object[] args)
        {
            HintsController.ShowHint(Id);
        }
    }

    public class ContractsLimitHintMessage : MonoBehaviour
    {
        public int ContractsLimit
        {
            get
            {
                // Read live on every access, so it reflects the controller's current maximum
                // rather than a value captured when the message was created.
                return Ctx.Deps.GameControllers.ContractController.maxGeneratedContracts;
            }
        }

        public void ContractsClicked()
        {
            // Close all hints, then open the contracts button.
            Ctx.Deps.GameControllers.HintsController.CloseHints();
            Ctx.Deps.GameButtons.ShowContracts();
        }
    }
}
