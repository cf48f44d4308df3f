/*
 * Gives the player a limited stock of bandages in each mission. Pressing H spends one and starts a
 * heal that adds CureDose health roughly once a second, capped at HealthLimit. The heal stops
 * after DurationTime doses, when health is full, when the player is missing or inactive, or when
 * the player takes a damaging hit. The Cureing flag links the key handling, the per-tick healing
 * and the blow handler.
 */
using TaleWorlds.MountAndBlade;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.InputSystem;

namespace BattleCure
{
    public class BattleCureLogic : MissionLogic
    {

        /// <summary>
        /// AfterStart copies this into _nowBandageCount, so changing it after the start gives no
        /// refill.
        /// </summary>
        public int MaxBandageCount = 5;

        private int _nowBandageCount = 0;

        /// <summary>
        /// Tick-clock time of the last dose; the next dose fires once more than one second has
        /// passed since then.
        /// </summary>
        private float _nowTime;

        public float DurationTime = 10; //总的恢复时间 单位s

        /// <summary>
        /// Counts the doses given and is compared with DurationTime; with the defaults, 10 doses of
        /// 5 heal up to 50 health per bandage.
        /// </summary>
        private int NowCount = 0; //已经持续的时间

        public float CureDose = 5; //每秒回复量

        public bool Cureing = false;

        public Agent PlayerAgent => Mission.MainAgent;

        private float _gameTime => MBCommon.GetTime(MBCommon.TimeType.Tick);

        public override MissionBehaviourType BehaviourType { get; }

        public override void AfterStart()
        {
            _nowBandageCount = MaxBandageCount;
            BattleCureBehavior.DisplayMessage("初始化BattleCure mod。。。");
        }

        public bool CheckPlayerAlive()
        {
            // False when there is no main agent or it is inactive.
            return PlayerAgent != null && PlayerAgent.IsActive();
        }

        public override void OnMissionTick(float dt)
        {
            if (Mission.InputManager.IsKeyPressed(InputKey.H))
            {
                UseCureing();
            }
            // Runs every tick, but returns at once unless a heal is active.
            RecuperateHp(dt);
        }

        public override void OnRegisterBlow(Agent attacker, Agent victim, GameEntity realHitEntity, Blow b, ref AttackCollisionData collisionData)
        {
            // Any positive damage to the player cancels the heal, and the spent bandage is not
            // refunded.
            if (CheckPlayerAlive() && victim == PlayerAgent && b.InflictedDamage > 0)
            {
                BattleCureBehavior.DisplayMessage("回血被打断!");
                EndBandage();
            }
        }

        public void RecuperateHp(float dt)
        {
            if (!Cureing) return;
            if (!CheckPlayerAlive() || PlayerAgent.Health >= PlayerAgent.HealthLimit)
            {
                EndBandage();
                return;
            }
            // The gap must be strictly greater than one second, so the exact spacing depends on
            // tick timing.
            if (_gameTime - _nowTime > 1.0f)
            {
                NowCount++;
                _nowTime = _gameTime;
                // Clamped: with Health 97, HealthLimit 100 and dose 5, the result is 100, and the
                // next tick ends the heal.
                PlayerAgent.Health = System.Math.Min(PlayerAgent.Health + CureDose, PlayerAgent.HealthLimit);
            }
            if (NowCount >= DurationTime) EndBandage();
        }

        public void UseCureing()
        {
            if (!CheckPlayerAlive()) return;
            if (_nowBandageCount <= 0)
            {
                BattleCureBehavior.DisplayMessage("绷带已用完!");
                return;
            }
            if (PlayerAgent.Health == PlayerAgent.HealthLimit)
            {
                BattleCureBehavior.DisplayMessage("当前生命值已满!");
                return;
            }
            Cureing = true; //防止短时间连续使用绷带导致bug
            // The bandage is used up before healing starts, so an interrupted heal still costs
            // one.
            _nowBandageCount -= 1;
            StartBandage();
        }

        private void StartBandage()
        {
            BattleCureBehavior.DisplayMessage("使用绷带回血中...");
            Cureing = true;
            NowCount = 0;
            // Resetting the timestamp delays the first dose until just over a second after the key
            // press.
            _nowTime = _gameTime;
        }

        private void EndBandage()
        {
            Cureing = false;
        }

    }
}
