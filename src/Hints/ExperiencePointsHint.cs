/*
 * Defines a hint tied to the event for an awarded primary experience point, plus a message
 * component whose handler leads to the research screen. The hint ignores the event arguments and
 * checks the wallet instead, so the decision rests on the current balance rather than on what a
 * single award added.
 */
using Game;
using Game.Context;
using Game.Hints;
using UnityEngine;
using Utils;

namespace Mods.EndlessHints.Hints
{
    public class ExperiencePointsHint : AbstractEventHint
    {
        public CachedLocalizedString MenuTitle;
        private CachedLocalizedString title = new(Ctx.Deps.GameControllers.LocalizationController.TutorialTableReference, "hints_experience_points_title");
        protected override string Event
        {
            get
            {
                // Read from the event manager on every access rather than stored in the hint.
                return Ctx.Deps.EventManager.PrimaryExperiencePointAwarded;
            }
        }

        public override string Id
        {
            get
            {
                return "ExperiencePointsHint";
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
                // The unicode character for the lock icon.
                return "\uF238";
            }
        }
        public override string MessageAddress
        {
            get
            {
                return "Assets/Mods/EndlessHints/Prefabs/Experience points Hint Message.prefab";
            }
        }

        public ExperiencePointsHint(HintsController hintsController) : base(hintsController)
        {
            
        }
        protected override void OnEvent(object[] args)
        {
            // Only show if the player has at least 5 XP points.
            if (Ctx.Deps.GameControllers.Wallet.ResearchPointsPrimary >= 5)
            {
                HintsController.ShowHint(Id);
            }
        }
    }

    public class ExperiencePointsHintMessage : MonoBehaviour
    {
        public void UnlocksClicked()
        {
            // Close all hints, then open the research button.
            Ctx.Deps.GameControllers.HintsController.CloseHints();
            Ctx.Deps.GameButtons.ShowResearch();
        }
    }
}
