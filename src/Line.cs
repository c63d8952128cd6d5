/*
 * Holds one line of dialogue. It keeps the text, the time in milliseconds over which the text is
 * revealed, and progress fields that TalkSystem advances. The constructor picks the speaker's
 * display color and name from the portrait.
 */
using Microsoft.Xna.Framework;

namespace talvoVan
{
    public class Line
    {
        public string Text { get; set; }
        public string CharacterName { get; set; }
        /// <summary>
        /// Milliseconds of reveal elapsed so far; TalkSystem.Update adds frame time to it and
        /// compares it with ShowTime.
        /// </summary>
        public int ShowTimer { get; set; }
        /// <summary>
        /// Set by TalkSystem.Update once ShowTimer reaches ShowTime, which starts the on-screen
        /// hold countdown.
        /// </summary>
        public bool IsDone { get; set; }
        public Color Color { get; set; }
        public LinePortrait Portrait { get; set; }
        /// <summary>
        /// Total reveal duration in milliseconds; text is uncovered in proportion to ShowTimer /
        /// ShowTime.
        /// </summary>
        public int ShowTime { get; set; }
        public Line(string text, int showTime, LinePortrait character)
        {
            Text = text;
            ShowTime = showTime;
            IsDone = false;
            ShowTimer = 0;
            Portrait = character;

            // Some speakers get a fixed name, others a LanguagePack lookup. A portrait with no
            // case here leaves CharacterName null and Color at its default, transparent black.
            switch (character)
            {
                case LinePortrait.Tutorial_lady:
                    Color = new Color(255, 180, 0);
                    CharacterName = "Kyrcy";
                    break;
                case LinePortrait.Snake:
                    Color = new Color(4, 176, 4);
                    CharacterName = "Snake";
                    break;
                case LinePortrait.WizardLady:
                    Color = new Color(135, 0, 229);
                    CharacterName = "Uvfora";
                    break;
                case LinePortrait.Dwarf:
                    Color = new Color(80, 80, 80);
                    CharacterName = LanguagePack.Instance["dwarf"];
                    break;
                case LinePortrait.King:
                    Color = new Color(100, 100, 200);
                    CharacterName = LanguagePack.Instance["king"];
                    break;
                case LinePortrait.Knight:
                    Color = new Color(30, 150, 150);
                    CharacterName = LanguagePack.Instance["knight"];
                    break;
                case LinePortrait.WeaponUnlocked:
                    Color = new Color(191, 171, 1);
                    CharacterName = LanguagePack.Instance["new_weapon"];
                    break;
                case LinePortrait.CollectionUpdated:
                    Color = new Color(30, 120, 230);
                    CharacterName = LanguagePack.Instance["collection_updated"];
                    break;
                case LinePortrait.The_Mage:
                    Color = new Color(250, 70, 70);
                    CharacterName = LanguagePack.Instance["the_mage"];
                    break;
            }
        }
    }
}
