/*
 * The five kinds of tile a level holds; GameplayScene gives each one a prefab.
 */
namespace Assets.Scripts.Models
{
    public enum TileType
    {
        Player,
        Wall,
        Box,
        Exit,
        HandBreaker
    }
}
