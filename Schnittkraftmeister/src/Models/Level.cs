/*
 * Describes one level: localized name, Length, a point range, a total and a quickly time limit,
 * its examples, and achievements for completing it normally and quickly.
 */
using System;
using Schnittkraftmeister.Helpers;

namespace Schnittkraftmeister.Models
{
    public class Level
    {
        public InternationalizedValue<string> Name { get; set; }
        public int Length { get; set; }
        public int MinPoints { get; set; }
        public int MaxPoints { get; set; }
        public TimeSpan TotalTimeLimit { get; set; }
        public TimeSpan QuicklyTimeLimit { get; set; }
        public EnumerableList<Example> Examples { get; set; }
        public Achievement CompletedAchievement { get; set; }
        public Achievement CompletedQuicklyAchievement { get; set; }
    }
}
