using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the example's host afresh on scene 0 and drives it with the example's commands.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly StringWriter log = new StringWriter();

        protected GameTest()
        {
            GameManager.Instance.GameStatus = null;
            GameManager.Instance.CurrentLevel = 1;
            GameManager.Instance.SessionStatus = 0;
            Debug.Out = log;
            Commands.Start();
        }

        public void Dispose()
        {
            Debug.Out = Console.Out;
        }

        /// <summary>Runs the command lines; returns what they printed, logs included.</summary>
        protected string Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                string output = Commands.Run(line);
                Assert.False(output != null && output.StartsWith("error"), line + ": " + output);
                if (output != null)
                    log.WriteLine(output);
            }
            string text = log.ToString();
            log.GetStringBuilder().Clear();
            return text;
        }

        protected static object Show(string path)
        {
            return Commands.Show(path);
        }

        protected static GameObject Named(string name)
        {
            return Engine.objects.First(o => o.name == name);
        }

        protected static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>Starts level n of the GamePlay scene as the level selection does, past the instruction panel.</summary>
        protected string Play(int level)
        {
            GameManager.Instance.CurrentLevel = level;
            GameManager.Instance.SessionStatus = 1;
            return Run("load 4", "call LevelManager.HideInstruction");
        }
    }
}
