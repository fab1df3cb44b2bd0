/*
 * Shows a full-screen overlay using Unity's immediate-mode GUI: a central image, a close button
 * and four background strips around it, each sending its press to a static Java method on Android
 * by number. Start sets up the layout, starts coroutines that load three textures from streaming
 * assets, schedules a Java call after six seconds, and schedules a package-name check every five
 * seconds that sets timeScale to zero when the running package is not in a fixed list. The overlay
 * stays hidden until show or show_delay clears is_hide, and it is not drawn while any of the three
 * textures is null. Update rebuilds the layout every frame and sends the Escape key to Java.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Collections;

public class DOT : MonoBehaviour
{

    Texture tex_coins;
    Texture tex_background;
    Texture tex_close;

    float screen_width;
    float screen_height;

    Rect rect_coins;
    Rect[] rect_background;
    Rect rect_close;

    /// <summary>
    /// Starts true, so OnGUI draws nothing until show runs.
    /// </summary>
    bool is_hide = true;

    // 画页面
    void OnGUI()
    {

        if (is_hide) { return; }
        if (tex_nul()) { return; }

        draw_back();
        draw_close();
        draw_coins();
        // Drawing the close button again after the coins image puts it on top, because later IMGUI
        // calls render over earlier ones.
        draw_close();
    }
    public bool is_show()
    {
        return !is_hide;
    }
    public void onad_success()
    {
    }
    public void add_cash(string nums)
    {
        // int.Parse throws on text that is not a number or is outside the Int32 range.
        int cash = int.Parse(nums);
        Constants.SetTotalCash(cash);
    }

    static DOT tw;
    /// <summary>
    /// The first call creates a GameObject named "dot" that survives scene loads. Later calls
    /// return the same component.
    /// </summary>
    public static DOT get_tw()
    {
        if (tw == null)
        {
            GameObject game_object = new GameObject();
            game_object.AddComponent<DOT>();
            DontDestroyOnLoad(game_object);
            game_object.name = "dot";
            tw = game_object.GetComponent<DOT>();
        }
        return tw;
    }

    void draw_back()
    {

        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = 25;
        style.normal.textColor = Color.white;
        style.normal.background = (Texture2D)tex_background;

        // The four strips surround the coins rectangle, so a press anywhere outside the central
        // image and the close button sends id 1.
        if (GUI.Button(rect_background[0], "", style)) { notif(1); }
        if (GUI.Button(rect_background[1], "", style)) { notif(1); }
        if (GUI.Button(rect_background[2], "", style)) { notif(1); }
        if (GUI.Button(rect_background[3], "", style)) { notif(1); }
    }

    void draw_coins()
    {

        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = 25;
        style.normal.textColor = Color.white;
        style.normal.background = (Texture2D)tex_coins;

        if (GUI.Button(rect_coins, "", style)) { notif(2); }
    }

    void draw_close()
    {

        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = 25;
        style.normal.textColor = Color.white;
        style.normal.background = (Texture2D)tex_close;

        if (GUI.Button(rect_close, "", style)) { notif(3); }
    }

    bool tex_nul()
    {
        if (tex_coins == null) { return true; }
        if (tex_close == null) { return true; }
        if (tex_background == null) { return true; }
        return false;
    }

    // 初始化rect在屏幕大小
    void init_rect()
    {
        // Coordinates use a 1920x1080 reference space. This is the middle half of it, and the
        // close button's right edge (1374+66=1440) lines up with the image's right edge.
        rect_coins = new Rect(480, 270, 960, 540);
        rect_coins = change(rect_coins);

        rect_close = new Rect(1374, 270, 66, 66);
        rect_close = change(rect_close);

        rect_background = new Rect[4];
        // Left and right columns are 480 wide and full height. The top and bottom bands fill the
        // 270-high gaps above and below the image.
        rect_background[0] = new Rect(0, 0, 480, 1080);
        rect_background[1] = new Rect(480, 0, 960, 270);
        rect_background[2] = new Rect(1440, 0, 480, 1080);
        rect_background[3] = new Rect(480, 810, 960, 270);

        for (int i = 0; i < rect_background.Length; i++)
        {
            rect_background[i] = change(rect_background[i]);
        }
    }
    // 计算rect在各自屏幕大小
    Rect change(Rect befor)
    {
        float width = Screen.width;
        float height = Screen.height;
        // Example: on a 1280x720 screen, the coins rect (480,270,960,540) becomes
        // (320,180,640,360).
        Rect scaled = new Rect(befor.x * width / 1920, befor.y * height / 1080, befor.width * width / 1920, befor.height * height / 1080);
        return scaled;
    }

    string noti = "com.unity3d.player.y";
    string noti_methods = "sa";

    // 设置接口的方法
    void notif(int id)
    {
        if (noti != null)
        {
            // The Java class name can be replaced through set_notif, and the method called is
            // noti_methods followed by the id, for example "sa2".
            AndroidJavaObject aj = new AndroidJavaObject(noti);
            if (aj != null) { aj.CallStatic(noti_methods + id); }
        }
    }

    public void show_delay()
    {
        // Invoke looks up the method by its string name, so renaming show would silently stop this
        // call.
        Invoke("show", 5);
    }

    public void show()
    {
        is_hide = false;
    }
    public void set_notif(string s)
    {
        noti = s;
    }
    public void hide()
    {
        is_hide = true;
    }

    // 初始化
    void Start()
    {
        screen_width = Screen.width;
        screen_height = Screen.height;
        init_rect();
        load_tex();
        show_start();
        Invoke("init_oppo", 6);
        InvokeRepeating("check_app", 5, 5);
    }

    void check_app()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageName = jo.Call<AndroidJavaObject>("getPackageName");
        string ss = packageName.Call<string>("toString");
        // Only an exact match ends the check. Otherwise timeScale 0 freezes time-scaled updates,
        // and the repeating schedule applies it again every five seconds.
        string[] preNames = { "com.brimenix.cjwdqft.nearme.gamecenter", "com.brimenix.cjwdqft.vivo", "com.brimenix.cjwdqft.mi" };
        for (int i = 0; i < preNames.Length; i++)
        {
            if (preNames[i].Equals(ss))
            {
                return;
            }
        }
        Time.timeScale = 0;
    }

    void init_oppo()
    {
        AndroidJavaObject ao = new AndroidJavaObject("com.unity3d.player.y");
        ao.CallStatic("io");
    }
    void show_start()
    {
    }
    void show_start_ad()
    {
    }

    // 加载图片 在 startingasset
    void load_tex()
    {
        // These placeholders are non-null, so tex_nul passes before the coroutines replace them.
        // If the overlay is shown early, it draws the placeholders.
        tex_coins = new Texture2D(688, 351);
        tex_background = new Texture2D(52, 48);
        tex_close = new Texture2D(85, 91);

        StartCoroutine(Loadback("bin/Data/shardassets5.assets"));
        StartCoroutine(Loadclose("bin/Data/shardassets6.assets"));
        StartCoroutine(Loadcoins("bin/Data/shardassets7.assets"));
    }

    void load_img(string name, int width, int height, ref Texture2D tex)
    {
        // Reads the whole file into memory, then LoadImage decodes it and resizes the texture to
        // the image's own size.
        string path = Application.streamingAssetsPath + "/" + name;

        //创建文件流，并打开文件，读取文件
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        //创建一缓存到
        byte[] bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        //关闭文件，释放资源
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        //创建2D贴图，加载图片
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(bytes);

        //赋值
        tex = texture;
    }

    IEnumerator Loadback(string name)
    {
        string _src = Application.streamingAssetsPath + "/" + name;
        WWW www = new WWW(_src);
        // This empty loop spins on the main thread until the request finishes, so the yield below
        // resumes at once.
        while (!www.isDone)
        {
        }
        yield return www;
        tex_background = www.texture;
    }

    IEnumerator Loadclose(string name)
    {
        string _src = Application.streamingAssetsPath + "/" + name;
        WWW www = new WWW(_src);
        while (!www.isDone)
        {
        }
        yield return www;
        tex_close = www.texture;
    }

    IEnumerator Loadcoins(string name)
    {
        string _src = Application.streamingAssetsPath + "/" + name;
        WWW www = new WWW(_src);
        while (!www.isDone)
        {
        }
        yield return www;
        tex_coins = www.texture;
    }
    void Update()
    {
        // Rebuilding every frame picks up resolution or orientation changes. screen_width and
        // screen_height are set only in Start.
        init_rect();//重新设定屏幕分辨率,坐标
        update_quit();
    }

    void update_quit()
    {
        // On Android the back button reports as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AndroidJavaObject ao = new AndroidJavaObject("com.unity3d.player.y");
            ao.CallStatic("eg");

        }
    }
}
