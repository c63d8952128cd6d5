/*
 * Enumerates nine portrait kinds, numbered in order from 0 to 8.
 */
namespace talvoVan {
    public enum LinePortrait {
        Tutorial_lady,
        Snake,
        WizardLady,
        Dwarf,
        King,
        Knight,
        WeaponUnlocked,
        CollectionUpdated,
        The_Mage
    }
}
