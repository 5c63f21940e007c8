using System.Collections.Generic;
using BravoBex;

namespace FENRARA
{
    /// <summary>
    /// Ticks every registered soldier once a frame; EnemyAIController.Tick has no callback of its own.
    /// </summary>
    public class EnemyManager : SingletonPattern<EnemyManager>
    {
        public List<EnemyAIController> enemies = new List<EnemyAIController>();

        void Update()
        {
            enemies.RemoveAll(e => e == null);
            foreach (EnemyAIController enemy in enemies.ToArray())
            {
                if (enemy.isActiveAndEnabled)
                {
                    enemy.Tick();
                }
            }
        }
    }
}
