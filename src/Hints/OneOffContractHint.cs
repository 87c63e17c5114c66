/*
 * Defines a hint for one-off contracts that listens to the same contract-accepted event as the
 * recurrent contract hint. Each accepted contract reaches both hints, and each one checks the
 * contract type, so a single contract requests at most one of the two.
 */
using Game;
using Game.Context;
using Game.Contract;
using Game.Hints;
using UnityEngine;
using Utils;

namespace Mods.EndlessHints.Hints
{
    public class OneOffContractHint : AbstractEventHint
    {
        public CachedLocalizedString MenuTitle;
        private CachedLocalizedString title = new(Ctx.Deps.GameControllers.LocalizationController.TutorialTableReference, "hints_oneoff_title");
        protected override string Event
        {
            get
            {
                return Ctx.Deps.EventManager.ContractAccepted;
            }
        }

        public override string Id
        {
            get
            {
                return "OneOffContractHint";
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
                // The one off contract icon.
                return "\uF30B";
            }
        }
        public override string MessageAddress
        {
            get
            {
                return "Assets/Mods/EndlessHints/Prefabs/OneOff Contract Hint Message.prefab";
            }
        }

        public OneOffContractHint(HintsController hintsController) : base(hintsController)
        {
            
        }
        protected override void OnEvent(object[] args)
        {
            // Check if the contract was a one off contract.
            Contract contract = (Contract)args[0];
            if (contract.ContractType == ContractType.OneOff)
            {
                // Contracts of any other type pass without effect.
                HintsController.ShowHint(Id);
            }
        }
    }
}
