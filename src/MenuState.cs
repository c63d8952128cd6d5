/*
 * Internal enumeration of seven menu states; off is the default value 0.
 */
namespace talvoVan {
    enum MenuState {
        off,
        menu,
        weapon_info,
        menu_quit,
        menu_return_to_lobby,
        game_over,
        level_finished
    }
}
