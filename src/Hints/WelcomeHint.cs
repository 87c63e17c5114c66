/*
 * Defines the endless-mode welcome hint, which, unlike the other hints here, does not wait for a
 * game event: it asks to be shown when OnControllerInitialized is called.
 */
using Game;
using Game.Context;
using Game.Hints;
using UnityEngine;
using Utils;

namespace Mods.EndlessHints.Hints
{
    public class WelcomeHint : AbstractHint
    {
        private CachedLocalizedString title = new(Ctx.Deps.GameControllers.LocalizationController.TutorialTableReference, "endless_welcome_title");
        public override string Id
        {
            get
            {
                return "EndlessWelcome";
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
                // The unicode character for the Endless icon.
                return "\uF7E2";
            }
        }
        public override string MessageAddress
        {
            get
            {
                return "Assets/Mods/EndlessHints/Prefabs/Welcome Hint Message.prefab";
            }
        }

        public WelcomeHint(HintsController hintsController) : base(hintsController)
        {
        }

        public override void OnControllerInitialized()
        {
            // The base step runs first, and the show request follows only when the controller
            // reports that a hint can be shown; otherwise the welcome is skipped for this call.
            base.OnControllerInitialized();

            // Show the welcome hint.
            if (!HintsController.CanShowHint())
            {
                return;
            }
            HintsController.ShowHint(Id);
        }
    }
}
