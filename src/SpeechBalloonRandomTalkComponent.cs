/*
 * Holds the state of one speech balloon. Its AI and emote sprite are fixed at construction, and
 * its flags and half timer start as above half, not in half, reset set, and zero.
 */
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class SpeechBalloonRandomTalkComponent : EntityComponent
    {
        AI _AI;
        Sprite _emote;

        public AI AI => _AI;
        public Sprite Emote => _emote;
        public bool IsAboveHalf { get; set; }
        public bool IsInHalf { get; set; }
        public bool Reset { get; set; }
        public int HalfTimer { get; set; }

        public SpeechBalloonRandomTalkComponent(AI ai, Sprite emote)
        {
            _AI = ai;
            _emote = emote;
            IsAboveHalf = true;
            IsInHalf = false;
            Reset = true;
            HalfTimer = 0;
        }

    }
}
