// Replaces the class SpeechBalloonRandomTalkSystem missing from the first commit (registered in
// GameState and MainMenuState), written from SpeechBalloonRandomTalkComponent, SpeechBalloonFactory
// and DwarfAI's talks.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.TextureAtlases;

namespace talvoVan
{
    /// <summary>
    /// Keeps each random-talk balloon in range at its place over the talking AI's owner and changes
    /// its emote: an emote shows for 1500 ms (IsAboveHalf), folds flat in 150 ms, is swapped for a
    /// random one of the emotes atlas (64 px regions) and unfolds in 150 ms (IsInHalf), then the
    /// cycle restarts (Reset); HalfTimer times each part. The balloon is destroyed when the talk
    /// ends or the owner is gone.
    /// </summary>
    public class SpeechBalloonRandomTalkSystem : ComponentSystem
    {
        private const int EmoteTime = 1500;
        private const int FoldTime = 150;

        private EntityRangeSystem _entityRangeSystem;
        private HashSet<Entity> _destroyed = new HashSet<Entity>();
        private Dictionary<SpeechBalloonRandomTalkComponent, Vector2> _offsets;

        public SpeechBalloonRandomTalkSystem(EntityRangeSystem entityRangeSystem)
        {
            _entityRangeSystem = entityRangeSystem;
            _offsets = new Dictionary<SpeechBalloonRandomTalkComponent, Vector2>();
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            var balloon = component as SpeechBalloonRandomTalkComponent;
            if (balloon != null)
            {
                _offsets.Remove(balloon);
            }

            base.OnComponentDetached(component);
        }

        protected override void OnEntityDestroyed(Entity entity)
        {
            _destroyed.Add(entity);
            base.OnEntityDestroyed(entity);
        }

        public override void Update(GameTime gameTime)
        {
            int milliseconds = gameTime.ElapsedGameTime.Milliseconds;
            var finished = new List<Entity>();

            foreach (var balloon in _entityRangeSystem.GetComponents<SpeechBalloonRandomTalkComponent>(false))
            {
                Entity owner = balloon.AI.Owner;
                if (!balloon.AI.IsInTalk || _destroyed.Contains(owner))
                {
                    finished.Add(balloon.Entity);
                    continue;
                }

                // The factory placed the balloon at its offset from the owner; that offset is kept.
                Vector2 offset;
                if (!_offsets.TryGetValue(balloon, out offset))
                {
                    offset = balloon.Entity.Position - owner.Position;
                    _offsets.Add(balloon, offset);
                }
                balloon.Entity.Position = owner.Position + offset;

                animateEmote(balloon, milliseconds);
            }

            foreach (var entity in finished)
            {
                entity.Destroy();
            }

            base.Update(gameTime);
        }

        private void animateEmote(SpeechBalloonRandomTalkComponent balloon, int milliseconds)
        {
            if (balloon.Reset)
            {
                balloon.Reset = false;
                balloon.IsAboveHalf = true;
                balloon.IsInHalf = false;
                balloon.HalfTimer = 0;
            }

            balloon.HalfTimer += milliseconds;
            float height = 1f;
            if (balloon.IsAboveHalf)
            {
                if (balloon.HalfTimer > EmoteTime)
                {
                    height = 1f - (balloon.HalfTimer - EmoteTime) / (float)FoldTime;
                }
                if (height <= 0)
                {
                    height = 0;
                    balloon.IsAboveHalf = false;
                    balloon.IsInHalf = true;
                    balloon.HalfTimer = 0;
                    TextureAtlas emotes = GameMain.Instance.ContentManager.GetEmotes();
                    int count = (emotes.Texture.Width / 64) * (emotes.Texture.Height / 64);
                    balloon.Emote.TextureRegion = emotes[GameMain.Instance.Random.Next(count)];
                }
            }
            else if (balloon.IsInHalf)
            {
                height = balloon.HalfTimer / (float)FoldTime;
                if (height >= 1)
                {
                    height = 1;
                    balloon.IsInHalf = false;
                    balloon.Reset = true;
                }
            }

            balloon.Emote.Scale = new Vector2(1, height);
        }
    }
}
