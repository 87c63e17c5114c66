/*
 * Defines a hint for recurrent contracts and a message component that shows how often such
 * contracts repeat. The hint filters the contract-accepted event by contract type, mirroring the
 * one-off contract hint, and the message reads the repeat time from the level's start settings.
 */
using Game;
using Game.Context;
using Game.Contract;
using Game.Hints;
using UnityEngine;
using Utils;

namespace Mods.EndlessHints.Hints
{
    public class RecurrentContractHint : AbstractEventHint
    {
        private CachedLocalizedString title = new(Ctx.Deps.GameControllers.LocalizationController.TutorialTableReference, "hints_recurrent_title");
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
                return "RecurrentContractHint";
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
                // The recurrent icon.
                return "\uF364";
            }
        }
        public override string MessageAddress
        {
            get
            {
                return "Assets/Mods/EndlessHints/Prefabs/Recurrent Contract Hint Message.prefab";
            }
        }

        public RecurrentContractHint(HintsController hintsController) : base(hintsController)
        {
            
        }
        protected override void OnEvent(object[] args)
        {
            // Check if the contract was a recurrent contract.
            Contract contract = (Contract)args[0];
            if (contract.ContractType == ContractType.Recurrent)
            {
                HintsController.ShowHint(Id);
            }
        }
    }

    public class RecurrentContractHintMessage : MonoBehaviour
    {
        public double RepeatingInterval
        {
            get
            {
                // TotalMinutes keeps fractions, so a repeat time of 90 seconds gives 1.5 and one
                // of two hours gives 120.
                return Ctx.Deps.LevelController.StartSettings.ContractRepeatTime.TotalMinutes;
            }
        }
    }
}
