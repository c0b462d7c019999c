/*
 * Records one finished game: its player, when it ended, the points scored and a list of level
 * completion states.
 */
using System;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;

namespace Schnittkraftmeister.Models
{
    public class GameResult
    {
        public Player Player { get; set; }
        public DateTime DateTime { get; set; }
        public float Points { get; set; }
        public EnumerableList<LevelCompletedStates> LevelCompletedStates { get; set; }
    }
}
