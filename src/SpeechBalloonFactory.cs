// Replaces the class SpeechBalloonFactory missing from the first commit, written from its callers
// (DwarfAI, LobbySnailAI, EnemyOnDeath) and the speech balloon components.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;

namespace talvoVan
{
    /// <summary>
    /// Builds speech balloons: a balloon sprite with an emote (a 64 px region of the emotes atlas)
    /// drawn over it. EntityComponentSystem must be set before any Create method is called.
    /// </summary>
    public class SpeechBalloonFactory
    {
        public static EntityComponentSystem EntityComponentSystem { get; set; }

        /// <summary>
        /// A balloon over the talking AI's owner, offset by (offsetX, offsetY), showing a random
        /// emote; SpeechBalloonRandomTalkSystem keeps it at that offset while the AI talks.
        /// </summary>
        public static Entity CreateRandomTalk(AI ai, int offsetX, int offsetY)
        {
            Texture2D emotes = GameMain.Instance.ContentManager.GetEmotes().Texture;
            int emoteIndex = GameMain.Instance.Random.Next((emotes.Width / 64) * (emotes.Height / 64));
            Entity entity = createBalloon(ai.Owner.Position + new Vector2(offsetX, offsetY), emoteIndex, false, out Sprite emote);
            entity.AttachComponent(new SpeechBalloonRandomTalkComponent(ai, emote));
            return entity;
        }

        /// <summary>
        /// A balloon at (X, Y) showing the given emote for 3 seconds. isFlipped mirrors the
        /// balloon, for a speaker on its right.
        /// </summary>
        public static Entity CreateFixedEmote(float X, float Y, int emoteIndex, bool isFlipped)
        {
            Entity entity = createBalloon(new Vector2(X, Y), emoteIndex, isFlipped, out Sprite emote);
            entity.AttachComponent(new SpeechBalloonFixedEmoteComponent(emote));
            entity.Destroy(3f);
            return entity;
        }

        private static Entity createBalloon(Vector2 position, int emoteIndex, bool isFlipped, out Sprite emote)
        {
            Entity entity = EntityComponentSystem.CreateEntity(position, 0);
            Sprite balloon = new Sprite(GameMain.Instance.ContentManager.GetSpeechBalloon()) { Depth = 0.505f };
            if (isFlipped)
            {
                balloon.Effect = SpriteEffects.FlipHorizontally;
            }
            TextureAtlas emotes = GameMain.Instance.ContentManager.GetEmotes();
            emote = new Sprite(emotes.Texture) { TextureRegion = emotes[emoteIndex], Depth = 0.504f };
            entity.AttachComponent(new TransformableComponent<Sprite>(balloon));
            entity.AttachComponent(new TransformableComponent<Sprite>(emote));
            return entity;
        }
    }
}
