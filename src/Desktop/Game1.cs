/*
 * Runs a survival game with three screens chosen by the state field: a title menu, a help image
 * and the play field. Update reads keyboard and mouse each frame. In play it checks contact damage
 * and potion pickups, applies click damage to monsters, steps the invulnerability blink, moves
 * monsters toward the player and counts seconds from frames. Draw renders the screens and, once
 * per counted second, also spawns monsters and potions, so spawning depends on Update having set
 * spawncheck first. The player and monster rectangles are rebuilt from their positions every
 * frame, while a potion's rectangle is fixed when it is created.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Game_10
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D title, help, bg, fire1, fire2, mon1, mon2, mon3, cnay, con, port,Die, HPBar;
        SpriteFont Fonttime;
        KeyboardState koldstate;
        MouseState oldstate;
        /// <summary>
        /// Multiplies both a new monster's hp and its score; it starts at 3 and grows by 2 at each
        /// full minute of play.
        /// </summary>
        int tickn = 3; //隨機怪物血量使用
        Cursor ccur = new Cursor();//光標
        FireH host = new FireH();//玩家
        MouseState mouse = Mouse.GetState();//鼠標狀態
        List<Monster> listmonster = new List<Monster>();//怪物儲存用
        List<Portion> listportion = new List<Portion>();//補品儲存用
        Vector2 fp;//火的初始位置
        bool immuechange = false; //無敵閃爍用
        int tick = 0;//時間1秒用
        bool spawncheck = true;//這一秒的怪物還沒生成(Update追趕時Draw會跳過tick為0的那一格)
        int immuetick = 0;//無敵時間清除
        int score = 0;//分數
        int time = 0;//時間
        bool ccheck = false;//光標功能(是否按下)
        bool immue = false;//是否無敵中
        int spawnnum = 1;//生成怪物數量
        bool die = false;//玩家是否死亡
        /// <summary>
        /// Values as used: 0 shows the title, 1 is play, 2 shows help; Escape on the help screen
        /// returns to 0.
        /// </summary>
        int state = 0;//一般是0...選說明到1參數不動...選離開到2參數減一重回0...選開始到1
        bool playcheck = false;//播放bgm
        SoundEffect heal, se, se1, se2, bgm;//音效宣告
        bool mcheck = false;//選單顯示
        //建構
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferWidth = 1024;
            graphics.PreferredBackBufferHeight = 768;
            graphics.ApplyChanges();
        }

        //初始方法
        protected override void Initialize()
        {
            this.Window.Title = "Soul Fire of The Witcher";
            oldstate = Mouse.GetState();
            koldstate = Keyboard.GetState();
            base.Initialize();
        }

        //讀取內容
        protected override void LoadContent()
        {
            // 建立一個新的 SpriteBatch，可用來繪製材質。
            spriteBatch = new SpriteBatch(GraphicsDevice);
            //讀取想要讀取的content
            title = Content.Load<Texture2D>("title");
            help = Content.Load<Texture2D>("help");
            bg = Content.Load<Texture2D>("bg");
            fire1 = Content.Load<Texture2D>("FireH");
            fire2 = Content.Load<Texture2D>("pFire");
            mon1 = Content.Load<Texture2D>("狗鬼火");
            mon2 = Content.Load<Texture2D>("fire1");
            mon3 = Content.Load<Texture2D>("骷髏");
            cnay = Content.Load<Texture2D>("指");
            con = Content.Load<Texture2D>("指火");
            port = Content.Load<Texture2D>("藍水");
            Die = Content.Load<Texture2D>("die");
            bgm = Content.Load<SoundEffect>("bgm2");
            heal = Content.Load<SoundEffect>("0061");
            HPBar = Content.Load<Texture2D>("HPBar");
            // Integer halves give (512, 384), the top-left corner of the player sprite, and Escape
            // puts the player back here.
            fp = new Vector2(graphics.PreferredBackBufferWidth / 2, graphics.PreferredBackBufferHeight / 2);
            host = new FireH(fire1,fire2,fp);
            Vector2 Mpos = new Vector2(mouse.X, mouse.Y);
            ccur = new Cursor(cnay, con, Mpos);
            Fonttime = Content.Load<SpriteFont>("Time");
            se = Content.Load<SoundEffect>("0131");
            se1 = Content.Load<SoundEffect>("0163");
            se2 = Content.Load<SoundEffect>("0042");
        }

        //卸載
        protected override void UnloadContent()
        {
        }

        //每個frame會觸發
        protected override void Update(GameTime gameTime)
        {
            KeyboardState ks = Keyboard.GetState();
            //滑鼠位置固定化
            mouse = Mouse.GetState();
            //設定火的位置
            host.body = new Rectangle((int)host.fpos.X,(int)host.fpos.Y,host.Fire.Width,host.Fire.Height);
            #region sfunction
            //取的滑鼠位置並設定指位置
            float mx = mouse.X, my = mouse.Y;
            // Both cursor images follow the mouse with the same horizontal offset; the pressed
            // image is drawn 38 pixels higher than the normal one.
            ccur.cpos.X = mx - 26;
            ccur.cpos.Y = my;
            ccur.onpos.X = mx - 26;
            ccur.onpos.Y = my - 38;
            #endregion
            #region main
            //玩家存活且state為1時
            if (!die && state == 1)
            {
                //設定怪物的位置(震動)
                foreach (Monster m in listmonster)
                {
                    #region shake
                    //怪物位置位置有震動
                    if (m.Speed == 1)
                    {
                        // Sized by the texture that matches Speed, which is the same texture Draw
                        // picks for this monster.
                        m.body = new Rectangle((int)m.mpos.X, (int)m.mpos.Y, m.monster.Width, m.monster.Height);
                    }
                    if (m.Speed == 2)
                    {
                        m.body = new Rectangle((int)m.mpos.X, (int)m.mpos.Y, m.monster1.Width, m.monster1.Height);
                    }
                    if (m.Speed == 3)
                    {
                        m.body = new Rectangle((int)m.mpos.X, (int)m.mpos.Y, m.monster2.Width, m.monster2.Height);
                    }
                    #endregion
                    // The immue gate lets a touching monster take only 10 hp per invulnerability
                    // window, so a full 100 hp survives nine such hits.
                    if (host.body.Intersects(m.body) && !immue)
                    {
                        host.hp -= 10;
                        se2.Play();
                        immue = true;
                    }
                    foreach(Portion p in listportion)
                    {
                        if (host.body.Intersects(p.body))
                        {
                            // A potion is picked up only below 100 hp; otherwise it stays on the
                            // field.
                            if (host.hp < 100)
                            {
                                score += p.score;
                                host.hp += p.hp;
                                // Removing from the list invalidates the running foreach, so the
                                // break right after it is required.
                                listportion.Remove(p);
                                heal.Play();
                                break;
                            }
                        }
                    }
                    //怪物血量判斷(光標判斷為主)
                    if (mx > m.mpos.X && mx < m.mpos.X + m.monster.Width && my > m.mpos.Y && my < m.mpos.Y + m.monster.Height)
                    {
                        // This counts only the press edge (pressed now, released in oldstate);
                        // oldstate is refreshed only during play, after this loop.
                        if (mouse.LeftButton == ButtonState.Pressed && oldstate.LeftButton == ButtonState.Released)
                        {
                            se.Play();
                            ccheck = true;
                            // Example: with tickn 3 a monster has 30 hp, so it takes three clicks
                            // and then adds 300 to the score.
                            m.hp -= 10;
                            if (m.hp <= 0)
                            {
                                score += m.score;
                                se1.Play();
                                // The break ends the whole monster loop, so monsters after this
                                // one skip contact and click checks until the next frame.
                                listmonster.Remove(m);
                                break;
                            }
                        }
                        else ccheck = false;
                    }
                }
                oldstate = mouse;
                //玩家無敵時間
                if (immue)
                {
                    immuetick++;
                    // Flips the blink flag every 10 frames, so the player sprite alternates every
                    // 10 frames while invulnerable.
                    if (immuetick % 10 == 0)
                    {
                        if (!immuechange) immuechange = true;
                        else
                            immuechange = false;
                    }
                    // After 60 updates (one second at the default fixed step) invulnerability ends
                    // and the normal sprite returns.
                    if (immuetick == 60)
                    {
                        immue = false;
                        immuetick = 0;
                        immuechange = false;
                    }
                }
                //正常時間part1
                tick++;
                //移動怪物
                foreach (Monster m in listmonster)
                {
                    // Each axis moves independently by Speed toward the player. Example: Speed 2
                    // at (100, 300) with the player at (512, 384) gives (102, 302). When the gap
                    // is not a multiple of Speed the monster steps back and forth around the
                    // player's position.
                    m.hpos = host.fpos;
                    if (m.mpos.X < m.hpos.X)
                    {
                        m.mpos.X = m.mpos.X + m.Speed;
                    }
                    if (m.mpos.Y < m.hpos.Y)
                    {
                        m.mpos.Y = m.mpos.Y + m.Speed;
                    }
                    if (m.mpos.X > m.hpos.X)
                    {
                        m.mpos.X = m.mpos.X - m.Speed;
                    }
                    if (m.mpos.Y > m.hpos.Y)
                    {
                        m.mpos.Y = m.mpos.Y - m.Speed;
                    }
                }
                //兼容手把
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                    this.Exit();
                // Movement is Speed pixels per update for each held key; holding two keys moves
                // diagonally.
                if (ks.IsKeyDown(Keys.A))
                {
                    //是否超出地圖邊界
                    if (host.fpos.X > 0)
                        host.fpos.X -= host.Speed;
                }
                if (ks.IsKeyDown(Keys.D))
                {
                    if (host.fpos.X + host.Fire.Width < graphics.PreferredBackBufferWidth)
                        host.fpos.X += host.Speed;
                }
                if (ks.IsKeyDown(Keys.W))
                {
                    if (host.fpos.Y > 0)
                        host.fpos.Y -= host.Speed;
                }
                if (ks.IsKeyDown(Keys.S))
                {
                    if (host.fpos.Y + host.Fire.Height < graphics.PreferredBackBufferHeight)
                        host.fpos.Y += host.Speed;
                }
                //每秒tick加++
                if (tick == 60)
                {
                    time++;
                    tick = 0;
                    spawncheck = true;
                }
                //玩家死亡
                if (host.hp <= 0)
                    die = true;
            }
            //以下秒數功能但1/60秒 玩家鍵盤
            if (ks.IsKeyDown(Keys.Escape))
            {
                // Resets the run but keeps state at 1, so a new run starts on the next frame; it
                // also clears die, which leaves the death screen.
                if(state== 1)
                {
                    listmonster.Clear();
                    listportion.Clear();
                    spawnnum = 1; host.hp = 100;
                    tickn = 3;
                    immuetick = 0;
                    score = 0; time = 0; ccheck = false; immue = false; immuechange = false; spawnnum = 1; die = false;
                    host.fpos = fp;
                }
                if (state == 2)
                {
                    state = 0;
                }
            }
            #endregion
            #region title
            //title用選單判斷
            if (state == 0)
            {
                // W selects Start and S selects Help; Draw places the menu pointer from mcheck.
                if (ks.IsKeyDown(Keys.W) && koldstate.IsKeyUp(Keys.W))
                {
                    mcheck = false;
                }
                if (ks.IsKeyDown(Keys.S) && koldstate.IsKeyUp(Keys.S))
                {
                    mcheck = true;
                }
                    if (ks.IsKeyDown(Keys.Enter) && koldstate.IsKeyUp(Keys.Enter))
                    {
                        // Enter with Start selected enters play, and with Help selected shows the
                        // help image.
                        if (!mcheck) state = 1;
                        else state = 2;
                    }
            }
            #endregion
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);
            // pstart and pover are the two menu pointer positions, beside Start and Help on the
            // title image.
            Vector2 zero = new Vector2(0, 0), pstart = new Vector2(55, 540), pover = new Vector2(55, 650);
            //state為0時顯示title
            if (state == 0)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(title, zero, Color.White);
                if (!mcheck) spriteBatch.Draw(fire1, pstart, Color.White);
                else spriteBatch.Draw(fire1, pover, Color.White);
                spriteBatch.End();
            }
            //help顯示
            if (state == 2)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(help, zero, Color.White);
                spriteBatch.End();
            }
            //遊戲中
            if (state == 1)
            {
                if (!playcheck)
                {
                    // The four-argument call binds to the SoundPlay extension, which keeps a
                    // single looping instance. playcheck is never reset, so the music starts only
                    // once.
                    bgm.Play(1f, 0f, 0f, true);
                    playcheck = true;
                }
                //玩家死亡時
                if (die)
                {
                    // Both result lines use half the size of the bare time string as their origin
                    // and are drawn at double scale.
                    Vector2 half = (Fonttime.MeasureString(time.ToString()) / 2), ss = new Vector2(500, 650),ss1 = new Vector2(500,700);
                    spriteBatch.Begin();
                    spriteBatch.Draw(Die,zero , Color.White);
                    spriteBatch.DrawString(Fonttime, "Score:" + score.ToString(), ss, Color.Red, 0, half, 2, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Fonttime, "Alive:" + time.ToString()+" Seconds", ss1, Color.Red, 0, half, 2, SpriteEffects.None, 0);
                    spriteBatch.End();
                }
                #region Main
                //玩家存活時
                else
                {
                    //怪物生成
                    Random r = new Random();
                    // Candidate spawn points keep the top-left within 0..884 horizontally and
                    // 0..619 vertically; there are two, one per spawn slot.
                    float f = r.Next(graphics.PreferredBackBufferWidth - 139), f1 = r.Next(graphics.PreferredBackBufferWidth - 139);
                    Random rn = new Random();
                    float num = rn.Next(graphics.PreferredBackBufferHeight - 148), num1 = rn.Next(graphics.PreferredBackBufferHeight - 148);
                    Vector2[] g = new Vector2[2];
                    g[0].X = f; g[0].Y = num;
                    g[1].X = f1; g[1].Y = num1;
                    // Runs once per counted second because Update sets spawncheck only when tick
                    // reaches 60.
                    if (spawncheck)
                    {
                        spawncheck = false;
                        // Example: spawnnum is 1 at the start, becomes 2 at second 30, and at
                        // second 60 drops by 2 then gains 1 back to 1. The count therefore stays
                        // at 1 or 2, which fits the two entries of g.
                        if (time % 60 == 0 && time != 0)
                        {
                            tickn += 2;
                            spawnnum -= 2;
                        }
                        if (time % 30 == 0 && time != 0)
                        {
                            spawnnum += 1;
                            // A potion is added at every 30-second mark, including the minute
                            // marks.
                            listportion.Add(new Portion(port));
                        }
                        // Each spawned monster gets hp 10·tickn and score 100·tickn, fixed at
                        // creation, so later raises of tickn affect only new monsters.
                        for (int i = 0; i < spawnnum; i++)
                            listmonster.Add(new Monster(mon1, mon2, mon3, g[i], host.fpos, tickn));
                    }
                    string duration = "Time:" + time.ToString();
                    //Draw
                    spriteBatch.Begin();
                    spriteBatch.Draw(bg, zero, Color.White);
                    // While immuechange is true the alternate sprite is drawn, which produces the
                    // blink.
                    if (!immuechange) spriteBatch.Draw(host.Fire, host.fpos, Color.White);
                    else spriteBatch.Draw(host.pFire, host.fpos, Color.White);
                    //繪製怪物
                    foreach (Monster m in listmonster)
                    {
                        if (m.Speed == 1)
                        {
                            spriteBatch.Draw(m.monster, m.mpos, Color.White);
                        }
                        else
                            if (m.Speed == 2)
                            {
                                spriteBatch.Draw(m.monster1, m.mpos, Color.White);
                            }
                            else
                                if (m.Speed == 3)
                                {
                                    spriteBatch.Draw(m.monster2, m.mpos, Color.White);
                                }
                        // The cursor is drawn inside the monster loop, so it appears only while at
                        // least one monster exists.
                        if (ccheck)
                        {
                            spriteBatch.Draw(ccur.on, ccur.onpos, Color.White);
                        }
                        else
                            spriteBatch.Draw(ccur.nay, ccur.cpos, Color.White);
                    }
                    //繪製分數時間
                    Vector2 g1 = new Vector2(800, 50);
                    Vector2 g2 = new Vector2(600, 50);
                    // The origin is taken from the bare time string and is shared by both labels.
                    Vector2 half = (Fonttime.MeasureString(time.ToString()) / 2);
                    spriteBatch.DrawString(Fonttime, duration, g1, Color.White, 0, half, 1.5f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Fonttime, "Score:" + score.ToString(), g2, Color.White, 0, half, 1.5f, SpriteEffects.None, 0);
                    //畫血條
                    spriteBatch.Draw(HPBar, new Rectangle(50, 40, HPBar.Width, 22), new Rectangle(0, 19, HPBar.Width, 19), Color.Gray);
                    spriteBatch.Draw(HPBar, new Rectangle(50, 40, (int)(HPBar.Width * (host.hp / 100.0)), 22), new Rectangle(0,19, HPBar.Width, 19), Color.Green); 
                    spriteBatch.Draw(HPBar, new Rectangle(50, 40, HPBar.Width, 22), new Rectangle(0, 0, HPBar.Width, 19), Color.White); 
                    //補品繪製
                    foreach(Portion p in listportion)
                    {
                        spriteBatch.Draw(p.portion, p.ppos, Color.White);
                    }
                    spriteBatch.End();
                }
                #endregion
            }
            base.Draw(gameTime);
        }
    }
    /// <summary>
    /// A pickup worth 10 hp and 100 points, placed once at a random spot.
    /// </summary>
    class Portion
    {
        public Texture2D portion;
        public Rectangle body;
        public Vector2 ppos;
        public int hp = 10;
        public int score = 100;
        Random rand = new Random();
        public Portion(Texture2D pot)
        {
            portion = pot;
            // The ranges keep the top-left within 0..944 horizontally and 0..659 vertically on the
            // 1024×768 screen.
            ppos.X = rand.Next(1024 - 79);
            ppos.Y = rand.Next(768 - 108);
            body = new Rectangle((int)ppos.X, (int)ppos.Y, portion.Width, portion.Height);
        }
    }
    /// <summary>
    /// Player data: position, two sprites for the blink, hp and a collision rectangle that Update
    /// rebuilds every frame.
    /// </summary>
    class FireH
    {
        //所有參數相關
        public Texture2D Fire, pFire;
        public Vector2 fpos;
        public int hp = 100;
        /// <summary>
        /// Pixels moved per update for each held direction key.
        /// </summary>
        public int Speed = 7;
        public Rectangle body;
        public FireH() { }
        public FireH(Texture2D fire1, Texture2D pf, Vector2 pos)
        {
            Fire = fire1;
            pFire = pf;
            fpos = pos;
        }
    }
    /// <summary>
    /// Monster data. Speed selects which of the three textures is drawn and sized, and also sets
    /// how many pixels it moves per axis each update.
    /// </summary>
    class Monster
    {
        //所有參數相關
        public Texture2D monster, monster1, monster2;
        public Vector2 hpos;
        public int hp;
        public Vector2 mpos;
        Random rand = new Random();
        public int Speed;
        public int score;
        public Rectangle body;
        public Monster() { }
        /// <summary>
        /// hp and score scale with the given tick value (tick 3 gives 30 hp and 300 points); Speed
        /// is drawn at random from 1 to 3.
        /// </summary>
        public Monster(Texture2D mon,Texture2D m1,Texture2D m2,Vector2 pos, Vector2 hpo, int tick)
        { monster = mon; monster1 = m1; monster2 = m2; mpos = pos; hpos = hpo;hp = 10 * tick;score = 100 * tick;Speed = rand.Next(3) + 1; }
    }
}
