/*
 * Enumerates fifteen inputs: four directions, jump, action, map info, five item slots, menu,
 * weapon info and a developer button.
 */
namespace talvoVan {
    public enum InputType {
        Up,
        Down,
        Left,
        Right,
        Jump,
        Action,
        MapInfo,
        ItemOne,
        ItemTwo,
        ItemThree,
        ItemFour,
        ItemFive,
        Menu,
        WeaponInfo,
        DevButton
    }
}
