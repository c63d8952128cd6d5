/*
 * Loads and plays the game's audio through static members, so LoadContent must run once before any
 * play call. Sound effects and songs are kept in dictionaries keyed by the SFX and Music enums.
 * PlaySFX plays an effect at the shared effect volume, either flat or scaled by its distance from
 * the camera's screen centre. PlayMusic replaces the single song played through MediaPlayer.
 * Callers pass volumes as integers where 10 means full volume, and the class stores them as
 * fractions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended;
using System.Collections.Generic;

namespace talvoVan
{
    public class SoundManager
    {
        private static Dictionary<SFX, SoundEffect> _soundEffects;
        private static Dictionary<Music, Song> _music;
        /// <summary>
        /// Volume from 0 to 1 applied to each new effect instance. It stays at the static default
        /// of 0 until SetSFXVolume is called.
        /// </summary>
        private static float _soundEffectVolume;
        /// <summary>
        /// The listener distance is divided by this before it reaches Apply3D, so 200 world units
        /// count as one audio unit.
        /// </summary>
        private static float _soundEffect3DScale;
        /// <summary>
        /// Must be set before the positional PlaySFX overload is used, because that overload
        /// converts the screen centre to world space through it.
        /// </summary>
        public static Camera2D Camera { get; set; }

        public SoundManager()
        {

        }

        public static void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            // Each call creates new dictionaries. Add throws on a repeated key, so each enum value
            // can appear only once in the lines below.
            _soundEffects = new Dictionary<SFX, SoundEffect>();
            _music = new Dictionary<Music, Song>();
            _soundEffect3DScale = 200.0f;

            _soundEffects.Add(SFX.Coin, content.Load<SoundEffect>("SFX/coin"));
            _soundEffects.Add(SFX.Bomb_explosion, content.Load<SoundEffect>("SFX/bomb"));
            _soundEffects.Add(SFX.Fireball_cast, content.Load<SoundEffect>("SFX/fireball"));
            _soundEffects.Add(SFX.Fireball_portal_spawn, content.Load<SoundEffect>("SFX/fireball_portal"));
            _soundEffects.Add(SFX.Exit_portal_idle, content.Load<SoundEffect>("SFX/portal"));
            _soundEffects.Add(SFX.Potion_use, content.Load<SoundEffect>("SFX/potion_use"));
            _soundEffects.Add(SFX.Sword_swing, content.Load<SoundEffect>("SFX/sword"));
            _soundEffects.Add(SFX.Bow_shoot, content.Load<SoundEffect>("SFX/bow"));
            _soundEffects.Add(SFX.Arrow_hit, content.Load<SoundEffect>("SFX/arrow_hit"));
            _soundEffects.Add(SFX.Money_pickup, content.Load<SoundEffect>("SFX/pickup_gold"));
            _soundEffects.Add(SFX.Item_pickup, content.Load<SoundEffect>("SFX/item_pickup"));
            _soundEffects.Add(SFX.Keys_pickup, content.Load<SoundEffect>("SFX/keys"));
            _soundEffects.Add(SFX.Male_hit, content.Load<SoundEffect>("SFX/hit_male"));
            _soundEffects.Add(SFX.Female_hit, content.Load<SoundEffect>("SFX/hit_female"));
            _soundEffects.Add(SFX.Dwarf_death, content.Load<SoundEffect>("SFX/dwarf_death"));
            _soundEffects.Add(SFX.Default_death, content.Load<SoundEffect>("SFX/default_death"));
            _soundEffects.Add(SFX.Open_chest, content.Load<SoundEffect>("SFX/open_chest"));
            _soundEffects.Add(SFX.Portal_opening, content.Load<SoundEffect>("SFX/portal_opening"));
            _soundEffects.Add(SFX.Earthquake, content.Load<SoundEffect>("SFX/earthquake"));
            _soundEffects.Add(SFX.Portal_burn, content.Load<SoundEffect>("SFX/portal_burn"));
            _soundEffects.Add(SFX.Healing_spell, content.Load<SoundEffect>("SFX/healing"));
            _soundEffects.Add(SFX.Fail, content.Load<SoundEffect>("SFX/fail"));
            _soundEffects.Add(SFX.Crossbow, content.Load<SoundEffect>("SFX/crossbow"));
            _soundEffects.Add(SFX.Mage_crossbow, content.Load<SoundEffect>("SFX/mage_crossbow"));
            _soundEffects.Add(SFX.Explosion_boots, content.Load<SoundEffect>("SFX/explosion_boots"));
            _soundEffects.Add(SFX.Boing, content.Load<SoundEffect>("SFX/boing"));
            _soundEffects.Add(SFX.SpiderSpit, content.Load<SoundEffect>("SFX/spider_spit"));
            _soundEffects.Add(SFX.Blow, content.Load<SoundEffect>("SFX/blow"));
            _soundEffects.Add(SFX.Gulp_dwarf, content.Load<SoundEffect>("SFX/gulp_dwarf"));
            _soundEffects.Add(SFX.Snail_heart, content.Load<SoundEffect>("SFX/snailheart"));
            _soundEffects.Add(SFX.Crunch, content.Load<SoundEffect>("SFX/crunch"));
            _soundEffects.Add(SFX.Mushroom_gas, content.Load<SoundEffect>("SFX/mushroom_gas"));
            _soundEffects.Add(SFX.Rat, content.Load<SoundEffect>("SFX/rat"));
            _soundEffects.Add(SFX.Crystal_Destruction, content.Load<SoundEffect>("SFX/crystal_destruction"));
            _soundEffects.Add(SFX.Beep, content.Load<SoundEffect>("SFX/beep"));
            _soundEffects.Add(SFX.The_Mage_Death, content.Load<SoundEffect>("SFX/the_mage_death"));


            _music.Add(Music.MineWorld_General, content.Load<Song>("Music/Winds Of Stories"));
            _music.Add(Music.KingCutscene, content.Load<Song>("Music/Depressed of Happytown"));
            _music.Add(Music.Lobby, content.Load<Song>("Music/Lobby"));
            _music.Add(Music.DeathMusic, content.Load<Song>("Music/You Dieded"));
            _music.Add(Music.Map, content.Load<Song>("Music/Map"));
            _music.Add(Music.TheMage, content.Load<Song>("Music/The Mage"));
            _music.Add(Music.MineWorld_General2, content.Load<Song>("Music/Magical Theme"));
            _music.Add(Music.MineWorld_General3, content.Load<Song>("Music/The Dark Woods"));
            _music.Add(Music.Victory, content.Load<Song>("Music/Fanfare"));
        }

        public static void PlaySFX(SFX soundEffectEnum)
        {
            // SFX.Nothing plays nothing, so callers can pass it for a silent case. Any other value
            // missing from the dictionary throws KeyNotFoundException.
            if (soundEffectEnum != SFX.Nothing)
            {
                SoundEffectInstance soundEffectInstance = _soundEffects[soundEffectEnum].CreateInstance();
                soundEffectInstance.Volume = _soundEffectVolume;
                soundEffectInstance.Play();
            }
        }

        public static SoundEffectInstance PlaySFX(SFX soundEffectEnum, Vector2 source)
        {

            if (soundEffectEnum != SFX.Nothing)
            {
                SoundEffectInstance soundEffectInstance = _soundEffects[soundEffectEnum].CreateInstance();
                
                // Distance is measured from the world point under the centre of the screen.
                float dist = Vector2.Distance(source, Camera.ScreenToWorld(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 2));

                // At 1500 world units or more, the instance is created and returned but never
                // played.
                if (dist < 1500.0f)
                {
                    soundEffectInstance.Volume = _soundEffectVolume;
                    AudioListener audioListener = new AudioListener();
                    audioListener.Position = new Vector3(0, 0, 0);
                    AudioEmitter audioEmitter = new AudioEmitter();
                    // The emitter sits on the z axis of a listener at the origin, so its position
                    // carries only the distance and no direction. Example: a distance of 600 gives
                    // z = 600 / 200 = 3.
                    audioEmitter.Position = new Vector3(0, 0, dist) / _soundEffect3DScale;
                    soundEffectInstance.Play();
                    // Apply3D comes after Play: on DesktopGL it does nothing until Play has given
                    // the instance its sound source.
                    soundEffectInstance.Apply3D(audioListener, audioEmitter);
                }



                // Returned so callers can stop or adjust a positional effect. It is null only for
                // SFX.Nothing.
                return soundEffectInstance;
            }
            return null;
        }
        public static void PlayMusic(Music musicEnum, bool loop)
        {
            // Stops any playing song first. Play then starts the new song, and IsRepeating is set
            // for it.
            if (MediaPlayer.State == MediaState.Playing)
                MediaPlayer.Stop();
            MediaPlayer.Play(_music[musicEnum]);
            MediaPlayer.IsRepeating = loop;
        }

        public static void StopMusic()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Example: 7 sets MediaPlayer.Volume to about 0.7. GetMusicVolume multiplies by 10 and
        /// truncates toward zero.
        /// </summary>
        public static void SetMusicVolume(int volume)
        {
            MediaPlayer.Volume = volume * 0.1f;
        }

        public static int GetMusicVolume()
        {
            return (int)(MediaPlayer.Volume * 10);
        }

        /// <summary>
        /// Dividing by 10.0f keeps the fraction: 5 gives 0.5.
        /// </summary>
        public static void SetSFXVolume(int volume)
        {
            _soundEffectVolume = volume / 10.0f;
        }

        public static int GetSFXVolume()
        {
            return (int)(_soundEffectVolume * 10);
        }

        /// <summary>
        /// Only World.Mine picks music here. Random.Next(3) returns 0, 1 or 2, which selects one of
        /// three looping tracks. Any other world leaves the current music as it is.
        /// </summary>
        public static void PlayWorldMusic(World world)
        {
            if (world == World.Mine)
            {
                switch (GameMain.Instance.Random.Next(3))
                {
                    case 0:
                        PlayMusic(Music.MineWorld_General, true);
                        break;
                    case 1:
                        PlayMusic(Music.MineWorld_General2, true);
                        break;
                    case 2:
                        PlayMusic(Music.MineWorld_General3, true);
                        break;
                }
            }
        }
    }
}
