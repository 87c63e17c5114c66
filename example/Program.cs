/*
 * Drives the mod from standard input, one command a line, where the first word picks the command
 * and the second, if any, is its argument. The controllers are published through Ctx.Deps and the
 * tutorial table is loaded before the mod is created. Most commands change a piece of game state
 * and then raise the matching event, so handlers read the new value. The "level" command clears
 * the old hints and listeners, raises the level-start event and only then initializes the hints
 * controller.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Game.Context;
using Game.Contract;
using Mods.EndlessHints.Hints;

namespace Mods.EndlessHints.Example
{
    /// <summary>
    /// Does the game's part: loads the mod and drives it from one command a line on standard input.
    /// What the mod does shows through the stand-in's own printing.
    /// </summary>
    public static class Program
    {
        public static async Task Main()
        {
            Controllers controllers = new Controllers();
            // Hints subscribe through Ctx.Deps.EventManager when they are initialized, so this
            // must be set before any level starts.
            Ctx.Deps = controllers;
            // The texts must be in the table before the hints are made.
            controllers.GameControllers.LocalizationController.LoadTutorialTable(Path.Combine(AppContext.BaseDirectory, "Localization", "Tutorial.txt"));

            EndlessHints mod = new EndlessHints();
            Console.WriteLine(mod.Title.GetLocalizedString() + ": " + mod.Description.GetLocalizedString());

            string line;
            // ReadLine returns null at end of input, which ends the loop and Main.
            while ((line = Console.ReadLine()) != null)
            {
                // Repeated spaces give no empty words, and a blank line gives none at all, so it
                // is skipped.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                // Words after the second are ignored; with no argument the parse calls below
                // throw, while "hints" reads it as off.
                string argument = words.Length > 1 ? words[1] : null;
                switch (words[0])
                {
                    case "mode":
                        // The name must match a GameMode member exactly, for example "Endless";
                        // any other name throws.
                        controllers.CurrentMode = Enum.Parse<GameMode>(argument);
                        await mod.OnContextChanged(controllers);
                        break;
                    case "level":
                        // The previous level's hints and listeners end before the next level starts.
                        controllers.GameControllers.HintsController.Clear();
                        // Without this, handlers subscribed by the previous level's hints would
                        // still fire on the next events.
                        controllers.EventManager.ClearListeners();
                        // The argument is in seconds: "level 90" sets 90 s, which the tests expect
                        // RecurrentContractHintMessage to report as 1.5 minutes.
                        controllers.LevelController.StartSettings.ContractRepeatTime = TimeSpan.FromSeconds(double.Parse(argument));
                        controllers.EventManager.RaiseBeforeLevelStarted(new Game.Level.Level());
                        // Initialize reaches only hints registered by now, so it must follow the
                        // level-start event.
                        controllers.GameControllers.HintsController.Initialize();
                        break;
                    case "hints":
                        // Only the exact word "on" turns hints on; anything else turns them off.
                        controllers.GameControllers.HintsController.HintsEnabled = argument == "on";
                        break;
                    case "accept":
                        Contract contract = new Contract { ContractType = Enum.Parse<ContractType>(argument) };
                        // The contract is the single element of the handler's args; with no
                        // subscriber nothing happens.
                        controllers.EventManager.Trigger(controllers.EventManager.ContractAccepted, contract);
                        break;
                    case "limit":
                        controllers.GameControllers.ContractController.maxGeneratedContracts = int.Parse(argument);
                        controllers.EventManager.Trigger(controllers.EventManager.ContractsLimitReached);
                        break;
                    case "xp":
                        controllers.GameControllers.Wallet.ResearchPointsPrimary = int.Parse(argument);
                        controllers.EventManager.Trigger(controllers.EventManager.PrimaryExperiencePointAwarded);
                        break;
                    case "contracts":
                        ContractsLimitHintMessage limitMessage = new ContractsLimitHintMessage();
                        // The limit is printed before the click, while the message is still open.
                        Console.WriteLine(limitMessage.ContractsLimit);
                        limitMessage.ContractsClicked();
                        break;
                    case "unlocks":
                        new ExperiencePointsHintMessage().UnlocksClicked();
                        break;
                    case "interval":
                        Console.WriteLine(new RecurrentContractHintMessage().RepeatingInterval);
                        break;
                    default:
                        Console.WriteLine("Unknown command: " + line);
                        break;
                }
            }
        }
    }
}
