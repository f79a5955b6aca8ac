/*
 * Paints opaque black discs into the target sprite's texture along a mouse stroke, but only while
 * MHelper.instance.flagDrawAtPhoto is set. Press and drag turn the cursor into texel coordinates.
 * The callbacks and draw share the stroke state held in prevPosition, curPosition and transition.
 * A drag paints after moving more than delta texels from the last stamp, and release paints once
 * more. Start must first cache a readable target texture.
 */
using UnityEngine;

public class DrawPhoto : MonoBehaviour
{
    /// <summary>
    /// 用于显示擦拭的图片
    /// </summary>
    public SpriteRenderer sr;
    /// <summary>
    /// 用于擦拭的笔刷
    /// </summary>
    public SpriteRenderer brushTexture;
    /// <summary>
    /// 目标精灵的图像
    /// </summary>
    private Texture2D tex;
    /// <summary>
    /// 笔刷精灵的图像
    /// </summary>
    private Texture2D bTex;
    /// <summary>
    /// 笔刷的颜色值
    /// </summary>
    private Color[][] brush;
    /// <summary>
    /// 是否连续绘图
    /// </summary>
    public bool continuous;

    private Color[] cc;
    private Color[] c;
    private Vector3 prevPosition = new Vector3();
    private Vector3 curPosition = new Vector3();
    private Vector3 transition = new Vector3();
    /// <summary>
    /// 德尔塔值,只有变化的量大于此值才会重绘,用于控制绘图频度
    /// </summary>
    public float delta = 20.0f;
    /// <summary>
    /// 一次擦拭大小
    /// </summary>
    public int brushSize = 50;
    private Color[] curr;
    // Use this for initialization
    void Start()
    {
        //获取目标精灵的图像
        tex = sr.sprite.texture;
        //获取笔刷精灵的图像
        bTex = brushTexture.sprite.texture;
    }

    void OnMouseDown()
    {
        //记录鼠标左键按下时的坐标
        Vector3 mouse = MouseToGameObject(Input.mousePosition,sr,tex);
        curPosition.x = mouse.x;
        curPosition.y = mouse.y;

        prevPosition.x = mouse.x;
        prevPosition.y = mouse.y;

    }

    /// <summary>
    /// Screen to world to sprite-local, then 100 texels per local unit with the local origin at the
    /// texture centre; for example, local (-0.5, 0) on a 200x100 texture gives (50, 50).
    /// </summary>
    private Vector3 MouseToGameObject(Vector3 mouse, SpriteRenderer sr, Texture2D tx)
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(mouse);

        mousePos = sr.transform.worldToLocalMatrix.MultiplyPoint(mousePos);

        mousePos.z = 0;

        mousePos.x *= 100;
        mousePos.y *= 100;
        mousePos.x += tx.width*.5f;
        mousePos.y += tx.height*.5f;
        return mousePos;
    }

    void OnMouseUp()
    {
        // Uses the transition left by the last drag, so release can cover a final move too short
        // to have triggered a stamp.
        draw();
    }

    void OnMouseDrag()
    {
        Vector3 mouse = MouseToGameObject(Input.mousePosition, sr, tex);
        curPosition.x = mouse.x;
        curPosition.y = mouse.y;
        transition = curPosition - prevPosition;
        // Stamps are spaced more than delta texels apart; shorter moves keep accumulating against
        // prevPosition.
        if (transition.magnitude > delta)
        {
            draw();
            prevPosition = curPosition;
        }
    }
    private void draw()
    {
        if (continuous)
        {
            // Steps along whichever axis moved more, one texel per stamp, and interpolates the
            // other axis.
            if (Mathf.Abs(transition.x) > Mathf.Abs(transition.y))
                if (prevPosition.x < curPosition.x)
                    for (int i = (int)prevPosition.x; i <= curPosition.x; i++)
                    {
                        float alpha = (i - prevPosition.x) / transition.x;
                        int yp = (int)(prevPosition.y + alpha * transition.y);
                        drawBrush(i, yp);
                    }
                else
                    for (int i = (int)prevPosition.x; i >= curPosition.x; i--)
                    {
                        float alpha = (i - prevPosition.x) / transition.x;
                        int yp = (int)(prevPosition.y + alpha * transition.y);
                        drawBrush(i, yp);
                    }
            else if (prevPosition.y < curPosition.y)
                for (int j = (int)prevPosition.y; j <= curPosition.y; j++)
                {
                    float alpha = (j - prevPosition.y) / transition.y;
                    int xp = (int)(prevPosition.x + alpha * transition.x);
                    drawBrush(xp, j);
                }
            else
                for (int j = (int)prevPosition.y; j >= curPosition.y; j--)
                {
                    // For prev (0,40) and cur (10,0), transition is (10,-40); at j = 20, alpha is
                    // 0.5 and xp is 5.
                    float alpha = (j - prevPosition.y) / transition.y;
                    int xp = (int)(prevPosition.x + alpha * transition.x);
                    drawBrush(xp, j);
                }
        }
        else
        {
            drawBrush((int)curPosition.x, (int)curPosition.y);
        }
        // Without Apply, the edited pixels stay in the CPU copy and are not shown; passing false
        // skips rebuilding mipmaps.
        sr.sprite.texture.Apply(false);
    }
    private void drawBrush(int x, int y)
    {
        // The flag is checked for each stamp, so clearing it stops painting mid-stroke while draw
        // still calls Apply.
        if (MHelper.instance.flagDrawAtPhoto)
        {
            int r = (int)(brushSize * .5f);
            int startx = Mathf.Min(Mathf.Max(x-r,0),tex.width);
            int starty = Mathf.Min(Mathf.Max(y-r,0),tex.height);
            // Clipped to the texture; with tex.width 200, x = 190 and r = 25, startx is 165 and
            // width is 35.
            int width = Mathf.Min(Mathf.Min(brushSize,tex.width-startx),x-startx+r);
            int height = Mathf.Min(Mathf.Min(brushSize,tex.height-starty),y-starty+r);
            // u and v map region cells to positions in the full brush square, which the circle
            // test below needs.
            int u = startx-x+r;
            int v = starty-y+r;

            if(width >0 && height > 0)
            {
                // Every entry is set below, so the brush colours go unused.
                c = new Color[width * height];
                curr = tex.GetPixels(startx,starty, width, height);
                int k,m;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        k = i+v;
                        m = j+u;
                        // Rewritten form of (m-r)^2 + (k-r)^2 - r^2; a positive value means
                        // outside the disc, so those texels keep their current colour.
                        if(m*m + k*k -2*r*(k+m) + r*r>0){
                            c[i * width + j] = curr[i * width + j];
                        }
                        else{
                            // Opaque black, since the three-argument Color sets alpha to 1.
                            c[i * width + j] = new Color(0, 0, 0);
                        }
                    }
                }
                tex.SetPixels(startx, starty, width, height, c);
            }
            curr = null;
            c = null;
        }
    }
}
