/*
 * Checks the mod in the same way the example program drives it. Each test starts its level on
 * fresh controllers and then triggers events. Tests inspect the registered hints, the ids of the
 * open hints, the console log and the screen opened by the buttons. Hints are mostly turned off so
 * that only the hint under test opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Context;
using Game.Contract;
using Mods.EndlessHints.Hints;
using Xunit;

// The tests share the static Ctx.Deps, so they must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mods.EndlessHints.Tests
{
    /// <summary>
    /// Each test does the game's part: sets Ctx.Deps, loads the mod, changes the context, starts a
    /// level and initializes the hints controller, then triggers the game's events.
    /// </summary>
    public class EndlessHintsTests
    {
        private Controllers controllers;

        /// <summary>
        /// Reads through the current controllers, so after each StartLevel it refers to the new
        /// level's controller.
        /// </summary>
        private Game.Hints.HintsController Hints
        {
            get { return controllers.GameControllers.HintsController; }
        }

        /// <summary>
        /// Ids of the open hints in the order they were shown.
        /// </summary>
        private string[] Shown
        {
            get { return Hints.OpenHints.Select(hint => hint.Id).ToArray(); }
        }

        /// <summary>
        /// Fresh controllers each call, so a second call in one test starts with no registered or
        /// open hints and no listeners.
        /// </summary>
        private void StartLevel(GameMode mode, bool hintsOn = true)
        {
            controllers = new Controllers();
            Ctx.Deps = controllers;
            controllers.GameControllers.LocalizationController.LoadTutorialTable(Path.Combine(AppContext.BaseDirectory, "Localization", "Tutorial.txt"));
            controllers.CurrentMode = mode;
            Hints.HintsEnabled = hintsOn;
            // Wait blocks on the returned task because the tests are synchronous.
            new EndlessHints().OnContextChanged(controllers).Wait();
            controllers.EventManager.RaiseBeforeLevelStarted(new Game.Level.Level());
            Hints.Initialize();
        }

        [Fact]
        public void ContextChangeIsLoggedAndOutsideEndlessNothingIsRegistered()
        {
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            // Output is captured and restored in finally, so a failing start still gives the
            // console back.
            Console.SetOut(log);
            try
            {
                StartLevel(GameMode.Campaign);
            }
            finally
            {
                Console.SetOut(console);
            }

            // Trim drops the trailing newline; the context message must be the only output from a
            // campaign start.
            Assert.Equal("Context changed: Campaign", log.ToString().Trim());
            Assert.Empty(Hints.Hints);

            // Once the context leaves endless mode, the next level registers nothing.
            EndlessHints mod = new EndlessHints();
            // A second mod instance is switched into endless mode and back out before the next
            // level starts.
            controllers.CurrentMode = GameMode.Endless;
            mod.OnContextChanged(controllers).Wait();
            controllers.CurrentMode = GameMode.Campaign;
            mod.OnContextChanged(controllers).Wait();
            controllers.EventManager.RaiseBeforeLevelStarted(new Game.Level.Level());
            Assert.Empty(Hints.Hints);
        }

        [Fact]
        public void LevelStartRegistersTheFiveHintsWithTheShippedTitles()
        {
            StartLevel(GameMode.Endless);

            // Keyed by id, so the comparison ignores the order of registration.
            Dictionary<string, string> titles = Hints.Hints.Values.ToDictionary(hint => hint.Id, hint => hint.Title);
            Assert.Equal(new Dictionary<string, string>
            {
                { "EndlessWelcome", "Welcome to Endless Mode" },
                { "RecurrentContractHint", "Recurrent Contracts" },
                { "OneOffContractHint", "One-off Contracts" },
                { "ContractLimitHint", "Contract Limit Reached" },
                { "ExperiencePointsHint", "Experience Points to Spend" },
            }, titles);
        }

        [Fact]
        public void WelcomeIsShownOnlyWhenHintsAreOn()
        {
            StartLevel(GameMode.Endless);
            Assert.Equal(new[] { "EndlessWelcome" }, Shown);

            StartLevel(GameMode.Endless, hintsOn: false);
            Assert.Empty(Shown);
        }

        [Fact]
        public void EachContractTypeShowsOnlyItsOwnHint()
        {
            // With hints off the welcome hint stays closed, so the test expects only the triggered
            // contract hint to be open.
            StartLevel(GameMode.Endless, hintsOn: false);

            controllers.EventManager.Trigger(controllers.EventManager.ContractAccepted, new Contract { ContractType = ContractType.OneOff });
            Assert.Equal(new[] { "OneOffContractHint" }, Shown);

            // Closing empties the open list, so the next assertion sees just the recurrent hint.
            Hints.CloseHints();
            controllers.EventManager.Trigger(controllers.EventManager.ContractAccepted, new Contract { ContractType = ContractType.Recurrent });
            Assert.Equal(new[] { "RecurrentContractHint" }, Shown);
        }

        [Fact]
        public void RecurrentMessageGivesTheRepeatTimeInMinutes()
        {
            StartLevel(GameMode.Endless);
            // Set after the level starts, so the test expects the interval to be read when
            // accessed: 90 s / 60 = 1.5.
            controllers.LevelController.StartSettings.ContractRepeatTime = TimeSpan.FromSeconds(90);

            Assert.Equal(1.5, new RecurrentContractHintMessage().RepeatingInterval);
        }

        [Fact]
        public void ContractLimitIsShownWithTheCurrentLimitAndItsButtonOpensContracts()
        {
            StartLevel(GameMode.Endless, hintsOn: false);
            controllers.GameControllers.ContractController.maxGeneratedContracts = 4;
            controllers.EventManager.Trigger(controllers.EventManager.ContractsLimitReached);
            Assert.Equal(new[] { "ContractLimitHint" }, Shown);

            ContractsLimitHintMessage message = new ContractsLimitHintMessage();
            Assert.Equal(4, message.ContractsLimit);
            // The same message reports 6 after the change, so the test expects the limit to be
            // read live.
            controllers.GameControllers.ContractController.maxGeneratedContracts = 6;
            Assert.Equal(6, message.ContractsLimit);

            // The test expects the click to close the open hints and open the Contracts screen.
            message.ContractsClicked();
            Assert.Empty(Shown);
            Assert.Equal("Contracts", controllers.GameButtons.OpenScreen);
        }

        [Fact]
        public void ExperienceHintNeedsFivePrimaryPointsAndItsButtonOpensResearch()
        {
            StartLevel(GameMode.Endless, hintsOn: false);
            // Four points is one short of the threshold, so the test expects no hint.
            controllers.GameControllers.Wallet.ResearchPointsPrimary = 4;
            controllers.EventManager.Trigger(controllers.EventManager.PrimaryExperiencePointAwarded);
            Assert.Empty(Shown);

            // Exactly five points is enough to show the hint.
            controllers.GameControllers.Wallet.ResearchPointsPrimary = 5;
            controllers.EventManager.Trigger(controllers.EventManager.PrimaryExperiencePointAwarded);
            Assert.Equal(new[] { "ExperiencePointsHint" }, Shown);

            new ExperiencePointsHintMessage().UnlocksClicked();
            Assert.Empty(Shown);
            Assert.Equal("Research", controllers.GameButtons.OpenScreen);
        }
    }
}
