/*
 * Holds one competition's settings, fixed once built: map, time of day, type, season, time and
 * whether it is online.
 */
namespace Cosmos
{
    public class Competition
    {
        public readonly string Map;
        public readonly TimeOfDay TimeOfDay;
        public readonly CompetitionType Type;
        public readonly Season Season;
        /// <summary>
        /// Printed by the host in seconds; the demo button gives 600.
        /// </summary>
        public readonly int Time;
        public readonly bool Online;

        public Competition(string map, TimeOfDay timeOfDay, CompetitionType type, Season season, int time, bool online)
        {
            Map = map;
            TimeOfDay = timeOfDay;
            Type = type;
            Season = season;
            Time = time;
            Online = online;
        }
    }
}
