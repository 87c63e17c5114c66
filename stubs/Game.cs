// Stand-in for the game's API that the mod calls. The game is not on these machines, so this holds
// only what the mod uses, plus the few members that the game's side (the example, the tests) needs to
// drive it. A hint is shown by printing it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Game.Context;
using Game.Hints;

namespace Utils
{
    /// <summary>
    /// A text looked up in a string table under its key, or a plain text that needs no table.
    /// </summary>
    public class CachedLocalizedString
    {
        private readonly IDictionary<string, string> table;
        private readonly string key;

        public CachedLocalizedString(IDictionary<string, string> table, string key)
        {
            this.table = table;
            this.key = key;
        }

        public static implicit operator CachedLocalizedString(string text)
        {
            return new CachedLocalizedString(null, text);
        }

        public string GetLocalizedString()
        {
            // A missing key throws, as the table is expected to hold every key the mod asks for.
            return table == null ? key : table[key];
        }
    }
}

namespace Game.Mod
{
    public abstract class AbstractMod
    {
        public abstract Utils.CachedLocalizedString Title { get; }
        public abstract Utils.CachedLocalizedString Description { get; }

        public abstract Task OnContextChanged(IControllers dependencies);
    }
}

namespace Game.Level
{
    public class Level
    {
    }
}

namespace Game.Contract
{
    public enum ContractType
    {
        OneOff,
        Recurrent
    }

    public class Contract
    {
        public ContractType ContractType { get; set; }
    }

    public class ContractController
    {
        public int maxGeneratedContracts;
    }
}

namespace Game.Context
{
    public enum GameMode
    {
        Campaign,
        Endless
    }

    public interface IControllers
    {
        GameMode CurrentMode { get; }
        GameControllers GameControllers { get; }
        EventManager EventManager { get; }
        GameButtons GameButtons { get; }
        LevelController LevelController { get; }
    }

    /// <summary>
    /// The game's controllers, created by the game's side and handed to the mod.
    /// </summary>
    public class Controllers : IControllers
    {
        public GameMode CurrentMode { get; set; }
        public GameControllers GameControllers { get; } = new();
        public EventManager EventManager { get; } = new();
        public GameButtons GameButtons { get; } = new();
        public LevelController LevelController { get; } = new();
    }

    public static class Ctx
    {
        public static IControllers Deps { get; set; }
    }

    public class GameControllers
    {
        public HintsController HintsController { get; } = new();
        public LocalizationController LocalizationController { get; } = new();
        public Contract.ContractController ContractController { get; } = new();
        public Wallet Wallet { get; } = new();
    }

    public class EventManager
    {
        private readonly Dictionary<string, List<Action<object[]>>> handlers = new();

        public event Action<Level.Level> BeforeLevelStarted;

        public string ContractAccepted { get { return "ContractAccepted"; } }
        public string ContractsLimitReached { get { return "ContractsLimitReached"; } }
        public string PrimaryExperiencePointAwarded { get { return "PrimaryExperiencePointAwarded"; } }

        public void RaiseBeforeLevelStarted(Level.Level level)
        {
            BeforeLevelStarted?.Invoke(level);
        }

        /// <summary>
        /// Called by the game when a level ends: the level's listeners end with it.
        /// </summary>
        public void ClearListeners()
        {
            handlers.Clear();
        }

        public void Subscribe(string eventName, Action<object[]> handler)
        {
            if (!handlers.TryGetValue(eventName, out List<Action<object[]>> list))
            {
                handlers[eventName] = list = new List<Action<object[]>>();
            }
            list.Add(handler);
        }

        public void Trigger(string eventName, params object[] args)
        {
            if (handlers.TryGetValue(eventName, out List<Action<object[]>> list))
            {
                foreach (Action<object[]> handler in list)
                {
                    handler(args);
                }
            }
        }
    }

    public class GameButtons
    {
        public string OpenScreen { get; private set; }

        public void ShowContracts()
        {
            Open("Contracts");
        }

        public void ShowResearch()
        {
            Open("Research");
        }

        private void Open(string screen)
        {
            OpenScreen = screen;
            Console.WriteLine("Screen opened: " + screen);
        }
    }

    public class LevelController
    {
        public StartSettings StartSettings { get; } = new();
    }

    public class StartSettings
    {
        public TimeSpan ContractRepeatTime { get; set; }
    }

    public class LocalizationController
    {
        /// <summary>
        /// The tutorial string table. Hints keep this table when they are made, so loading fills it
        /// in place rather than replacing it.
        /// </summary>
        public Dictionary<string, string> TutorialTableReference { get; } = new();

        /// <summary>
        /// Reads one "key=text" line per entry.
        /// </summary>
        public void LoadTutorialTable(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    TutorialTableReference[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
        }
    }

    public class Wallet
    {
        public int ResearchPointsPrimary { get; set; }
    }
}

namespace Game.Hints
{
    public abstract class AbstractHint
    {
        protected AbstractHint(HintsController hintsController)
        {
            HintsController = hintsController;
        }

        public HintsController HintsController { get; }
        public abstract string Id { get; }
        public abstract string Title { get; }
        public abstract string Icon { get; }
        public abstract string MessageAddress { get; }

        public virtual void OnControllerInitialized()
        {
        }
    }

    public abstract class AbstractEventHint : AbstractHint
    {
        protected AbstractEventHint(HintsController hintsController) : base(hintsController)
        {
        }

        protected abstract string Event { get; }

        protected abstract void OnEvent(object[] args);

        public override void OnControllerInitialized()
        {
            base.OnControllerInitialized();
            Ctx.Deps.EventManager.Subscribe(Event, OnEvent);
        }
    }

    public class HintsController
    {
        private readonly Dictionary<string, AbstractHint> hints = new();
        private readonly List<AbstractHint> openHints = new();

        /// <summary>
        /// The game's hints setting, on unless the player turns it off.
        /// </summary>
        public bool HintsEnabled { get; set; } = true;

        public IReadOnlyDictionary<string, AbstractHint> Hints { get { return hints; } }
        public IReadOnlyList<AbstractHint> OpenHints { get { return openHints; } }

        public void RegisterHint(AbstractHint hint)
        {
            hints[hint.Id] = hint;
        }

        /// <summary>
        /// Called by the game once the level's hints are registered.
        /// </summary>
        public void Initialize()
        {
            foreach (AbstractHint hint in hints.Values)
            {
                hint.OnControllerInitialized();
            }
        }

        /// <summary>
        /// Called by the game when a level ends: the next level registers its hints afresh.
        /// </summary>
        public void Clear()
        {
            hints.Clear();
            openHints.Clear();
        }

        public bool CanShowHint()
        {
            return HintsEnabled;
        }

        public void ShowHint(string id)
        {
            AbstractHint hint = hints[id];
            openHints.Add(hint);
            Console.WriteLine("Hint shown: " + hint.Id + " \"" + hint.Title + "\" " + hint.Icon + " " + hint.MessageAddress);
        }

        public void CloseHints()
        {
            openHints.Clear();
            Console.WriteLine("Hints closed");
        }
    }
}
