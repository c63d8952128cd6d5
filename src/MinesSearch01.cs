/*
 * Sets a board's text and subscribes three map triggers to handlers that each load one localized
 * wizard-lady line into TalkSystem. The same line plays each time its trigger raises
 * TriggerFunction.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    class MinesSearch01 : UniqueMapMechanics
    {
        public MinesSearch01(EntityComponentSystem entityComponentSystem) : base(entityComponentSystem)
        {
        }

        /// <summary>
        /// The board and all three triggers are found by exact entity name, which includes a column
        /// and row.
        /// </summary>
        public override void Initialize()
        {
            _entityComponentSystem.GetEntity("Board 45 14").GetComponent<BoardComponent>().Text = LanguagePack.Instance["MinesSearch01_board01"];

            TriggerComponent line1 = _entityComponentSystem.GetEntity("Trigger 40 13").GetComponent<TriggerComponent>();
            line1.TriggerFunction += triggerLine1;

            TriggerComponent line2 = _entityComponentSystem.GetEntity("Trigger 17 12").GetComponent<TriggerComponent>();
            line2.TriggerFunction += triggerLine2;

            TriggerComponent line3 = _entityComponentSystem.GetEntity("Trigger 54 46").GetComponent<TriggerComponent>();
            line3.TriggerFunction += triggerLine3;
        }

        void triggerLine1()
        {
            // The first line passes 4000 to Line; the other two pass 2000.
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["MinesSearch01_01"], 4000, LinePortrait.WizardLady));
        }

        void triggerLine2()
        {
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["MinesSearch01_02"], 2000, LinePortrait.WizardLady));
        }
        void triggerLine3()
        {
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["MinesSearch01_03"], 2000, LinePortrait.WizardLady));
        }
    }
}
