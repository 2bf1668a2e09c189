/*
 * Holds the competition being played; it stays null until something sets it.
 */
namespace Cosmos
{
    public static class Game
    {
        public static Competition CurrentCompetition;
    }
}
