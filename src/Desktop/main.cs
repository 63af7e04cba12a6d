using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Game_10
{
    class Cursor
    {
        public Texture2D nay, on;
        public Vector2 cpos, onpos;
        public Cursor() { }
        public Cursor(Texture2D cur, Texture2D oncur, Vector2 pos)
        {
            on = oncur;
            nay = cur;
            cpos.X = pos.X - 26;
            cpos.Y = pos.Y;
            onpos.X = pos.X - 26;
            onpos.Y = pos.Y - 38;
        }
    }
    static class SoundPlay
    {
        static SoundEffectInstance playing;//保留引用,循環的音樂才不會被回收
        //XNA 3.x的Play(音量,音高,聲道,循環)
        public static void Play(this SoundEffect sound, float volume, float pitch, float pan, bool loop)
        {
            if (!loop) { sound.Play(volume, pitch, pan); return; }//不循環的交給內建的實例池,不換掉音樂的引用
            if (playing != null) playing.Dispose();
            playing = sound.CreateInstance();
            playing.Volume = volume; playing.Pitch = pitch; playing.Pan = pan; playing.IsLooped = loop;
            playing.Play();
        }
    }
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
#endif
}
