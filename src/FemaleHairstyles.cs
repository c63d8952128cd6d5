/*
 * Lists one female hairstyle value, Hairstyle01, whose integer is 0.
 */
namespace talvoVan {
    public enum FemaleHairstyles {
        Hairstyle01,
    }
} 
