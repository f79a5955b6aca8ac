/*
 * Erases transparent discs into the target sprite's texture along a mouse stroke, with each disc
 * offset from the cursor. Press and drag map the cursor to texel coordinates and keep the stroke
 * in prevPosition, curPosition and transition. A drag stamps once the cursor is more than delta
 * texels from the last stamp, and release stamps again. In continuous mode, the segment between
 * stamps is filled one texel at a time. Start must cache a readable target texture before any
 * mouse event.
 */
using UnityEngine;

public class DrawWater : MonoBehaviour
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
    /// Scales sprite-local coordinates by 100 and shifts them by half the texture size; on a
    /// 300x200 texture, the local origin maps to (150, 100).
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
        // With continuous off, a click without any drag stamps the press point.
        draw();
    }

    void OnMouseDrag()
    {
        Vector3 mouse = MouseToGameObject(Input.mousePosition, sr, tex);
        curPosition.x = mouse.x;
        curPosition.y = mouse.y;
        transition = curPosition - prevPosition;
        // Only a move longer than delta texels from the last stamp draws and advances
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
            // The axis with the larger change drives the loop, so consecutive stamps are at most
            // one texel apart along it.
            if (Mathf.Abs(transition.x) > Mathf.Abs(transition.y))
                if (prevPosition.x < curPosition.x)
                    for (int i = (int)prevPosition.x; i <= curPosition.x; i++)
                    {
                        // For prev (50,0) and cur (20,15), transition is (-30,15); i runs down
                        // from 50, and at i = 35, alpha is 0.5 and yp is 7.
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
                    float alpha = (j - prevPosition.y) / transition.y;
                    int xp = (int)(prevPosition.x + alpha * transition.x);
                    drawBrush(xp, j);
                }
        }
        else
        {
            drawBrush((int)curPosition.x, (int)curPosition.y);
        }
        // Uploads the edited texture so the erased discs appear; mipmaps are not rebuilt.
        sr.sprite.texture.Apply(false);
    }
    private void drawBrush(int x, int y)
    {
        // The disc centre sits 150 texels left of and 100 texels above the mapped cursor point.
        x -= 150;
        y += 100;
        int r = (int)(brushSize * .5f);
        int startx = Mathf.Min(Mathf.Max(x-r,0),tex.width);
        int starty = Mathf.Min(Mathf.Max(y-r,0),tex.height);
        // Clipping example: with x = 10 after the shift and r = 25, startx is 0 and width is 35,
        // and u becomes 15.
        int width = Mathf.Min(Mathf.Min(brushSize,tex.width-startx),x-startx+r);
        int height = Mathf.Min(Mathf.Min(brushSize,tex.height-starty),y-starty+r);
        int u = startx-x+r;
        int v = starty-y+r;

        if(width >0 && height > 0)
        {
            c = new Color[width * height];
            curr = tex.GetPixels(startx,starty, width, height);
            int k,m;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    k = i+v;
                    m = j+u;
                    // Positive outside the circle of radius r centred at (r, r) in brush-square
                    // cells; with r = 25, cell (25,25) gives -625 and is erased.
                    if(m*m + k*k -2*r*(k+m) + r*r>0){
                        c[i * width + j] = curr[i * width + j];
                    }
                    else{
                        // SetPixels replaces rather than blends, so these texels become fully
                        // transparent.
                        c[i * width + j] = new Color(0, 0, 0, 0);
                    }
                }
            }
            tex.SetPixels(startx, starty, width, height, c);
        }
        curr = null;
        c = null;
    }
	/// <summary>
	/// Empty; all drawing happens in the mouse callbacks.
	/// </summary>
	void Update () {
		
	}
}
