/*
 * Turns a SpecialMapMechanics value into a new mechanics object built on the given entity
 * component system. None gives the base UniqueMapMechanics, and each call creates a fresh
 * instance.
 */
using MonoGame.Extended.Entities;
using System;

namespace talvoVan
{
    class MapMechanicsEnumToObject
    {
        public static UniqueMapMechanics GetMechanics(SpecialMapMechanics mapEnum, EntityComponentSystem ecs)
        {
            switch (mapEnum)
            {
                case SpecialMapMechanics.None:
                    return new UniqueMapMechanics(ecs);
                case SpecialMapMechanics.TestMap:
                    return new TestMapMechanics(ecs);
                case SpecialMapMechanics.Tutorial:
                    return new TutorialMapMechanics(ecs);
                case SpecialMapMechanics.TutorialKingCutscene:
                    return new TutorialKingCutsceneMechanics(ecs);
                case SpecialMapMechanics.Lobby:
                    return new LobbyMapMechanics(ecs);
                case SpecialMapMechanics.MinesSearch01:
                    return new MinesSearch01(ecs);
                case SpecialMapMechanics.MinesRush03:
                    return new MinesRush03(ecs);
                case SpecialMapMechanics.TheMage:
                    return new TheMage(ecs);
                // Any enum value without a case throws. A value added to SpecialMapMechanics needs
                // a matching case here before a map using it can load.
                default:
                    throw new Exception("Missing case");
            }
        }

    }
}
