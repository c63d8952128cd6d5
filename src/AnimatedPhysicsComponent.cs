/*
 * Holds an entity's animation state: sprites looked up by name, a facing flag, a velocity setting
 * that defaults to 9000, and a flag to lock the leg animation. DwarfAI reads the facing flag and
 * also sets it.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using System.Collections.Generic;

namespace talvoVan
{
    public class AnimatedPhysicsComponent : EntityComponent
    {
        public Dictionary<string, Sprite> SpriteDictionary { get; set; }

        public bool IsTurnedLeft { get; set; }

        public int SpeedUpMovingAnimationVelocity { get; set; }

        public bool LockLegsAnimation { get; set; } = false;

        public AnimatedPhysicsComponent(Dictionary<string, Sprite> spriteDictionary, int speedUpMovingAnimationVelocity = 9000)
        {
            SpriteDictionary = spriteDictionary;
            SpeedUpMovingAnimationVelocity = speedUpMovingAnimationVelocity;
        }

    }
}
