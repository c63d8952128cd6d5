/*
 * Enumerates fifteen non-player character kinds, including HittableObject, with Dwarf_soldier at 0
 * and TheMage at 14.
 */
namespace talvoVan {
    public enum NPC
    {
        Dwarf_soldier,
        Dwarf_archer,
        Guinea,
        Snake,
        Bat,
        WizardLady,
        King,
        Knight,
        Spider,
        Snail,
        Dwarf_alchemist,
        HittableObject,
        Rat,
        Dwarf_spawned,
        TheMage
    }
     
}
