// Stand-in for the Unity engine's social API types (UnityEngine.SocialPlatforms and .Impl): plain.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        bool completed { get; }

        /// <summary>From 0 to 100.</summary>
        double percentCompleted { get; }
    }

    public interface IScore
    {
        long value { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class Achievement : IAchievement
    {
        /// <summary>
        /// hidden and lastReportedDate are ignored here; Unity's Achievement keeps both.
        /// </summary>
        public Achievement(string id, double percentCompleted, bool completed, bool hidden, DateTime lastReportedDate)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
            this.completed = completed;
        }

        public string id { get; }
        public double percentCompleted { get; }
        public bool completed { get; }
    }
}
