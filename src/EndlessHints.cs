using Game.Context;
using Mods.EndlessHints.Hints;
using System.Threading.Tasks;
using Utils;

namespace Mods.EndlessHints
{
    /// <summary>
    /// Adds endless-mode hints to the shared hints controller. Nothing is registered outside
    /// endless mode.
    /// </summary>
    public class EndlessHints : Game.Mod.AbstractMod
    {
        private IControllers deps;
        public override CachedLocalizedString Title => "Endless Hints";
        public override CachedLocalizedString Description => "Useful hints for the Endless Game Mode.";

        public override async Task OnContextChanged(IControllers dependencies)
        {
            UnityEngine.Debug.Log("Context changed: " + dependencies.CurrentMode);
            // Only endless mode keeps the dependencies and subscribes. The earlier subscription is
            // dropped first, so that hints are registered once, and not at all outside endless mode.
            Ctx.Deps.EventManager.BeforeLevelStarted -= LevelStarted;
            if (dependencies.CurrentMode == GameMode.Endless)
            {
                // Assign the dependencies to a field.
                deps = dependencies;

                // Register an event for when the level starts.
                Ctx.Deps.EventManager.BeforeLevelStarted += LevelStarted;
            }

            // Yielding makes the method truly asynchronous even when the context is not endless.
            await Task.Yield();
        }

        /// <summary>
        /// Runs before each level starts. It relies on deps having been set by an earlier endless
        /// context change.
        /// </summary>
        private void LevelStarted(Game.Level.Level level)
        {
            // Add the Welcome hint for endless mode.
            deps.GameControllers.HintsController.RegisterHint(new WelcomeHint(deps.GameControllers.HintsController));
            
            // Add any contract hint for endless mode.
            deps.GameControllers.HintsController.RegisterHint(new RecurrentContractHint(deps.GameControllers.HintsController));
            // One-off and recurrent hints both listen to ContractAccepted and filter on contract
            // type, so only one of them fires per contract.
            deps.GameControllers.HintsController.RegisterHint(new OneOffContractHint(deps.GameControllers.HintsController));
            deps.GameControllers.HintsController.RegisterHint(new ContractLimitHint(deps.GameControllers.HintsController));
            
            // Add any experience hint for endless mode.
            deps.GameControllers.HintsController.RegisterHint(new ExperiencePointsHint(deps.GameControllers.HintsController));
        }
    }
}
