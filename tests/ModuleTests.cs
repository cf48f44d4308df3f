using System;
using System.IO;
using TaleWorlds.InputSystem;
using TaleWorlds.MountAndBlade;
using Xunit;

// The modules share the game's static state (Mission.Current, the clocks), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each module's jobs, through its start class as the stand-in game loads it; messages are
    /// read from the message log (standard output).
    /// </summary>
    public class ModuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty log.
        /// </summary>
        private readonly StringWriter _log = new StringWriter();

        public ModuleTests()
        {
            // The redirection is process-wide, so it holds only because tests do not run in
            // parallel.
            Console.SetOut(_log);
        }

        private string Log => _log.ToString();

        private static MBSubModuleBase Module(Type startClass)
        {
            return (MBSubModuleBase)Activator.CreateInstance(startClass);
        }

        /// <summary>
        /// Starts a campaign and a battle with the module and empties the log.
        /// </summary>
        private Agent StartBattle(Type startClass)
        {
            StandInGame.StartGame(Module(startClass));
            Agent player = StandInGame.StartMission().MainAgent;
            // Clearing drops what the module printed while the game and mission started, such as
            // its init message, so assertions see only what the test's own steps print.
            _log.GetStringBuilder().Clear();
            return player;
        }

        private static void PressH()
        {
            // One quarter-second tick with H held; StandInGame clears the key after the tick, so
            // it counts as a single press.
            StandInGame.Tick(0.25f, InputKey.H);
        }

        private static void Wait(float seconds)
        {
            // Four ticks per second, with a fractional tick rounded up by the loop: Wait(1.5f)
            // runs 6 ticks, Wait(0.25f) runs 1 and Wait(1) runs 4.
            for (int tick = 0; tick < seconds * 4; tick++)
            {
                StandInGame.Tick(0.25f);
            }
        }

        private int Count(string message)
        {
            // Splitting on the message gives one more piece than there are matches, so a log that
            // holds it twice splits into three.
            return Log.Split(message).Length - 1;
        }

        [Theory]
        [InlineData(typeof(BattleBandage.BattleBandageStart), "初始化绷带mod")]
        [InlineData(typeof(BattleCure.BattleCureStart), "初始化BattleCure mod。。。")]
        public void OnlyACampaignBattleWithASceneGetsTheModule(Type startClass, string initMessage)
        {
            // Neither a game that is not a campaign nor a mission without a scene may print the
            // init message, so after both the log must still be empty.
            StandInGame.StartGame(Module(startClass), campaign: false);
            StandInGame.StartMission();
            StandInGame.StartGame(Module(startClass));
            StandInGame.StartMission(withScene: false);
            Assert.Equal("", Log);

            // StartGame clears the mission-start listeners, so only the last campaign's module can
            // react, and its init message must appear exactly once.
            StandInGame.StartMission();
            Assert.Equal(initMessage + Environment.NewLine, Log);
        }

        [Theory]
        [InlineData(typeof(BattleBandage.BattleBandageStart))]
        [InlineData(typeof(BattleCure.BattleCureStart))]
        public void HIsRefusedAtFullHealthAndDoesNothingWhenDead(Type startClass)
        {
            Agent player = StartBattle(startClass);
            PressH();
            Assert.Equal("当前生命值已满!" + Environment.NewLine, Log);

            // A heal from just below the limit stops at it, so H is refused there too.
            StandInGame.Hit(player, 3);
            PressH();
            // The hit of 3 left 97, and two seconds of ticks must stop the heal at 100 rather than
            // 102.
            Wait(2);
            Assert.Equal(100, player.Health);
            _log.GetStringBuilder().Clear();
            PressH();
            Assert.Equal("当前生命值已满!" + Environment.NewLine, Log);

            // This hit takes health to 0, so H from a dead player must print nothing.
            StandInGame.Hit(player, 100);
            _log.GetStringBuilder().Clear();
            PressH();
            Assert.Equal("", Log);
        }

        [Theory]
        [InlineData(typeof(BattleBandage.BattleBandageStart), 2)]
        [InlineData(typeof(BattleCure.BattleCureStart), 5)]
        public void HSpendsOneBandageEachTimeUntilNoneAreLeft(Type startClass, int bandages)
        {
            Agent player = StartBattle(startClass);
            // Each round hits first because H is refused at full health, and each press must add
            // exactly one use message.
            for (int used = 1; used <= bandages; used++)
            {
                StandInGame.Hit(player, 10);
                PressH();
                Assert.Equal(used, Count("使用绷带回血中..."));
            }
            // One press past the supply must not add a use message, and the log must end with the
            // out-of-bandages message.
            StandInGame.Hit(player, 10);
            PressH();
            Assert.Equal(bandages, Count("使用绷带回血中..."));
            Assert.EndsWith("绷带已用完!" + Environment.NewLine, Log);
        }

        [Fact]
        public void BattleBandageTellsTheCountLeftAndRefusesHWhileHealing()
        {
            Agent player = StartBattle(typeof(BattleBandage.BattleBandageStart));
            StandInGame.Hit(player, 30);
            PressH();
            // BattleBandage starts with two bandages, so one is reported as left after the first
            // press.
            Assert.Contains("剩余可使用绷带数量：1", Log);

            // A second H before the heal ends must be refused without printing another use
            // message.
            PressH();
            Assert.EndsWith("正在恢复生命值!" + Environment.NewLine, Log);
            Assert.Equal(1, Count("使用绷带回血中..."));
        }

        [Fact]
        public void BattleCureSpendsAnotherBandageAndRestartsTheHealsOnHWhileHealing()
        {
            Agent player = StartBattle(typeof(BattleCure.BattleCureStart));
            StandInGame.Hit(player, 90);
            PressH();
            // From 10 health, twenty ticks give heals at 1.25, 2.5, 3.75 and 5 seconds: 10 + 4×5 =
            // 30.
            Wait(5);
            Assert.Equal(30, player.Health);

            // H during a heal spends a second bandage and restarts the count. Ten more heals take
            // 30 to 80, and the first bandage's unused heals are not added.
            PressH();
            Wait(20);
            Assert.Equal(2, Count("使用绷带回血中..."));
            Assert.Equal(80, player.Health);
        }

        [Theory]
        [InlineData(typeof(BattleBandage.BattleBandageStart), 75)]
        [InlineData(typeof(BattleCure.BattleCureStart), 90)]
        public void HealsFiveEachTimeMoreThanASecondHasPassedUntilTheCountOrTheLimit(Type startClass, float healedHealth)
        {
            Agent player = StartBattle(startClass);
            // The hit of 60 leaves 40. The first heal lands on the fifth tick, the first time more
            // than a second has passed, so the test expects 40 after four ticks and 45 after five.
            StandInGame.Hit(player, 60);
            PressH();
            Wait(1);
            Assert.Equal(40, player.Health);
            Wait(0.25f);
            Assert.Equal(45, player.Health);

            // Sixty seconds allow more heals than one bandage gives, so the result shows the count
            // per bandage: 40 + 7×5 = 75 for BattleBandage and 40 + 10×5 = 90 for BattleCure.
            Wait(60);
            Assert.Equal(healedHealth, player.Health);

            // A second bandage from there must reach the limit of 100 and stop at it.
            PressH();
            Wait(60);
            Assert.Equal(100, player.Health);
        }

        [Theory]
        [InlineData(typeof(BattleBandage.BattleBandageStart))]
        [InlineData(typeof(BattleCure.BattleCureStart))]
        public void ADamagingBlowInterruptsHealingAndABlowOfNoDamageDoesNot(Type startClass)
        {
            Agent player = StartBattle(startClass);
            StandInGame.Hit(player, 60);
            _log.GetStringBuilder().Clear();
            PressH();
            // A blow of zero damage must not stop the heal: after six ticks one heal has landed,
            // taking 40 to 45.
            StandInGame.Hit(player, 0);
            Wait(1.5f);
            Assert.Equal(45, player.Health);
            Assert.DoesNotContain("回血被打断!", Log);

            // A blow of 10 takes 45 to 35 and must stop the heal, so sixty more seconds leave
            // health at 35.
            StandInGame.Hit(player, 10);
            Wait(60);
            Assert.EndsWith("回血被打断!" + Environment.NewLine, Log);
            Assert.Equal(35, player.Health);
        }

        [Fact]
        public void DisplayMessageShowsTheTextAndTheFixedColourInTheMessageLog()
        {
            // Without a second argument only the text is printed; with 0 as that argument, both
            // modules add #AE4A09FF after the text.
            BattleBandage.BattleCureBehavior.DisplayMessage("a");
            BattleBandage.BattleCureBehavior.DisplayMessage("b", 0);
            BattleCure.BattleCureBehavior.DisplayMessage("c");
            BattleCure.BattleCureBehavior.DisplayMessage("d", 0);
            Assert.Equal(string.Join(Environment.NewLine, "a", "b #AE4A09FF", "c", "d #AE4A09FF", ""), Log);
        }
    }
}
