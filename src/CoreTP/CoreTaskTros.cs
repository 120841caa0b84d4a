/*
 * Holds an intro activity, an outro activity and a config, all set fluently, and runs the intro on
 * BeginIntro. The Do methods are virtual hooks. In this class DoBeginOutro returns without running
 * anything, and both Begin methods always return false.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace CoreTP
{
    public class CoreTaskTros: ICoreTaskTros
    {
        public ICoreTroActivity CoreIntroActivity { get; set; }
        public ICoreTroActivity CoreOutroActivity { get; set; }
        public ICoreTaskTrosConfig Config { get; set; }

        public async UniTask<bool> BeginIntro()
        {
            Debug.Log("[CoreTaskTros] BeginIntro\n");
            await DoBeginIntro();
            return false;
        }

        protected async virtual UniTask<bool> DoBeginIntro()
        {
            // Requires an intro activity, since it is called without a null check.
            await CoreIntroActivity.Begin();
            return false;
        }

        public async UniTask<bool> BeginOutro()
        {
            await DoBeginOutro();
            return false;
        }

        protected async virtual UniTask<bool> DoBeginOutro()
        {
            return false;
        }

        public ICoreTaskTros SetIntro(ICoreTroActivity introActivity)
        {
            CoreIntroActivity = introActivity;
            return this;
        }

        public ICoreTaskTros SetOutro(ICoreTroActivity outroActivity)
        {
            CoreOutroActivity = outroActivity;
            return this;
        }

        public ICoreTaskTros SetConfig(ICoreTaskTrosConfig config)
        {
            Config = config;
            return this;
        }
    }
}
