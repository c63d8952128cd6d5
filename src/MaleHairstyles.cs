/*
 * Lists one male hairstyle value, Nothing, whose integer is 0.
 */
namespace talvoVan {
    public enum MaleHairstyles {
        Nothing,
    }
}
