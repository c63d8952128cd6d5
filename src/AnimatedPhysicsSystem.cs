/*
 * Each update, matches every entity's sprites to its physics state. Facing follows horizontal
 * velocity, every sprite in the component's dictionary is mirrored to match it, and the sprite
 * keyed "legs" switches between jumping, faster moving, moving and idle animations. Components
 * come from the range system passed in at construction. Each component's entity must also carry a
 * PhysicsComponent, which supplies velocity, the horizontal lock and ground contact.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;
using System;
using System.Collections.Generic;

namespace talvoVan {
    public class AnimatedPhysicsSystem : ComponentSystem {

        EntityRangeSystem _entityRangeSystem;

        public AnimatedPhysicsSystem(EntityRangeSystem entityRangeSystem) {
            this._entityRangeSystem = entityRangeSystem;

        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime) {
            var animatedPhysicsComponents = _entityRangeSystem.GetComponents<AnimatedPhysicsComponent>(false);
            // The count is read once, before the first pass.
            for (int i = 0, j = animatedPhysicsComponents.Count; i < j; i++) {
                AnimatedPhysicsComponent animatedPhysicsComponent = animatedPhysicsComponents[i];
                PhysicsComponent physicsComponent = animatedPhysicsComponent.Entity.GetComponent<PhysicsComponent>();
                Dictionary<string, Sprite> sprites = animatedPhysicsComponent.SpriteDictionary;

                //Turning based on velocity
                if (!physicsComponent.VelocityXLock) {
                    // While VelocityXLock is set, facing is left alone. A velocity of exactly zero
                    // also keeps the previous facing, so a stopped entity still faces the way it
                    // last moved.
                    if (physicsComponent.VelocityX > 0) {
                        animatedPhysicsComponent.IsTurnedLeft = false;
                    } else if (physicsComponent.VelocityX < 0) {
                        animatedPhysicsComponent.IsTurnedLeft = true;
                    }
                }
                //Turning based on information
                if (!animatedPhysicsComponent.IsTurnedLeft) {
                    // Effects are rewritten on every sprite each frame, even when facing has not
                    // changed.
                    foreach (var sprite in sprites) {
                        sprite.Value.Effect = Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
                    }
                } else {
                    foreach (var sprite in sprites) {
                        sprite.Value.Effect = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
                    }
                }

                //Animation
                if (sprites.ContainsKey("legs")) {
                    // While LockLegsAnimation is set, the legs keep whatever animation they
                    // already play.
                    if (!animatedPhysicsComponent.LockLegsAnimation) {
                        MonoGame.Extended.Animations.AnimatedSprite legs = sprites["legs"] as MonoGame.Extended.Animations.AnimatedSprite;


                        // Airborne beats running: any vertical velocity, or no ground contact,
                        // plays "jumping". Otherwise speed is compared with
                        // SpeedUpMovingAnimationVelocity. For example, VelocityX -300 against a
                        // threshold of 200 plays "moving_faster", while -100 plays "moving".
                        if (Math.Abs(physicsComponent.VelocityY) > 0 || !physicsComponent.IsOnGround) {
                            legs.Play("jumping", null);
                        } else if (physicsComponent.VelocityX != 0) {
                            if (Math.Abs(physicsComponent.VelocityX) >= animatedPhysicsComponent.SpeedUpMovingAnimationVelocity) {
                                legs.Play("moving_faster", null);
                            } else {
                                legs.Play("moving", null);
                            }


                        } else {
                            legs.Play("idle", null);
                        }
                    }




                }

            }

            base.Update(gameTime);
        }

    }
}
