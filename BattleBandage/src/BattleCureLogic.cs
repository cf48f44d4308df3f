/*
 * Lets the player press H during a mission to spend one of a few bandages, which heals over time.
 * StartBandage sets the healing flag and timer. RecuperateHp then adds CureDose roughly once per
 * second of mission time, up to the health limit. The heal stops after DurationTime steps, when
 * health is full, when the player is gone, or when a blow deals the player damage. EndBandage only
 * clears the flag.
 */
using TaleWorlds.InputSystem;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.MountAndBlade;


namespace BattleBandage
{
    public class BattleCureLogic : MissionLogic
    {
        // 最大个数
        public int MaxBandageCount = 2;
        /// <summary>
        /// Filled from MaxBandageCount in AfterStart, so later changes to MaxBandageCount do not
        /// change the current stock.
        /// </summary>
        private int _nowBandageCount = 0;

        // 持续时间
        public float DurationTime = 7;
        /// <summary>
        /// Counts heal steps in the current bandage. With DurationTime 7 and CureDose 5, one
        /// bandage restores at most 35 health.
        /// </summary>
        private int NowCount = 0;

        // 1s回血量
        public float CureDose = 5;

        // 正在回复生命
        public bool Cureing = false;
        /// <summary>
        /// Mission time of the bandage start or of the last heal step.
        /// </summary>
        private float _nowTime = 0;


        public override MissionBehaviourType BehaviourType { get; }
        private float _gameTime => MBCommon.GetTime(MBCommon.TimeType.Mission);

        public TaleWorlds.MountAndBlade.Agent PlayerAgent { get
            {
                return Mission.MainAgent;
            }
        }

        public override void AfterStart()
        {
            _nowBandageCount = MaxBandageCount;
            BattleCureBehavior.DisplayMessage("初始化绷带mod");
        }

        // 检查是否Agent是否存在
        public bool CheckPlayerAlive()
        {
            // The null test comes first so IsActive is never called on a missing agent.
            return PlayerAgent != null && PlayerAgent.IsActive();
        }
        public override void OnMissionTick(float dt)
        {
            // 使用绷带回血
            if (Mission.InputManager.IsKeyPressed(InputKey.H))
            {
                UseCureing();
            }
            // Runs every tick. On the tick a bandage starts, _nowTime equals the current time, so
            // no health is added yet.
            RecuperateHp(dt);
        }

        /// <summary>
        /// 注册登记事件
        /// </summary>
        public override void OnRegisterBlow(Agent attacker, Agent victim, GameEntity realHitEntity, Blow b, ref AttackCollisionData collisionData)
        {
            // Only blows that do real damage to the live player interrupt healing. A blow with
            // zero damage does not.
            if (CheckPlayerAlive() &&
                victim == PlayerAgent &&
                b.InflictedDamage > 0
            )
            {
                BattleCureBehavior.DisplayMessage("回血被打断!");
                // The bandage was already deducted in StartBandage, so an interrupted bandage is
                // lost.
                EndBandage();
            }
        }

        /// <summary>
        /// 使用绷带回复生命值，线性回复
        /// </summary>
        public void RecuperateHp(float dt)
        {
            if (!Cureing) return;
            // Reaching full health ends the bandage early, and the remaining steps are discarded.
            if (!CheckPlayerAlive() || PlayerAgent.Health >= PlayerAgent.HealthLimit)
            {
                EndBandage();
                return;
            }

            // The strict test means the first step comes more than one second after start,
            // measured at tick granularity.
            if (_gameTime - _nowTime > 1)
            {
                NowCount++;
                // The timer restarts from this tick, so the time past one second is dropped rather
                // than carried over.
                _nowTime = _gameTime;

                // Capped at HealthLimit, so a heal started just below it ends at the limit.
                PlayerAgent.Health = System.Math.Min(PlayerAgent.Health + CureDose, PlayerAgent.HealthLimit);
            }

            // 持续xx s后结束
            if (NowCount >= DurationTime) EndBandage();
        }

        /// <summary>
        /// 快捷键：使用绷带
        /// </summary>
        public void UseCureing()
        {
            if (!CheckPlayerAlive()) return;
            // The stock is checked before full health and active healing. With no bandages left,
            // only the "used up" message appears.
            if (_nowBandageCount <= 0)
            {
                BattleCureBehavior.DisplayMessage("绷带已用完!");
                return;
            }
            if(PlayerAgent.Health == PlayerAgent.HealthLimit)
            {
                BattleCureBehavior.DisplayMessage("当前生命值已满!");
                return;
            }
            if(Cureing)
            {
                BattleCureBehavior.DisplayMessage("正在恢复生命值!");
                return;
            }
            StartBandage();
        }

        /// <summary>
        /// 开始使用绷带
        /// </summary>
        private void StartBandage()
        {
            Cureing = true;
            // The count drops when healing starts, not when it finishes.
            _nowBandageCount--;

            NowCount = 0;
            _nowTime = _gameTime;

            BattleCureBehavior.DisplayMessage("使用绷带回血中...");
            BattleCureBehavior.DisplayMessage("剩余可使用绷带数量：" + _nowBandageCount);
        }

        /// <summary>
        /// 结束使用绷带
        /// </summary>
        private void EndBandage()
        {
            Cureing = false;
        }


    }

}
