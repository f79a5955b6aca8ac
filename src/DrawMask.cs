/*
 * Paints round stamps of the brush sprite's pixels onto the target sprite's texture as the user
 * presses, drags and releases the mouse over the object. Press and drag convert the cursor to
 * texel coordinates of the target. prevPosition, curPosition and transition carry the stroke
 * between these callbacks and draw. A drag paints only after the cursor has moved more than delta
 * texels from the last stamp, and release paints once more. Start must run first to cache both
 * textures, and both must be readable for GetPixels.
 */
using UnityEngine;

public class DrawMask : MonoBehaviour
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
    public MSprite tool;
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
    /// Goes from screen to world to the sprite's local space, then treats one local unit as 100
    /// texels with the local origin at the texture centre; for example, local (0.5, -0.2) on a
    /// 200x100 texture gives (150, 30).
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
        // Stamps using the transition left by the last drag; with continuous off, a plain click
        // stamps the press point.
        draw();
    }

    void OnMouseDrag()
    {
        Vector3 mouse = MouseToGameObject(Input.mousePosition,sr,tex);
        curPosition.x = mouse.x;
        curPosition.y = mouse.y;
        transition = curPosition - prevPosition;
        // prevPosition advances only when a stamp is drawn, so small moves add up until together
        // they pass delta.
        if (transition.magnitude > delta)
        {
            draw();
            prevPosition = curPosition;
        }
    }
    /// <summary>
    /// Continuous mode steps one texel at a time along the axis that changed more and interpolates
    /// the other, so fast drags leave no gaps.
    /// </summary>
    private void draw()
    {
        if (continuous)
        {
            if (Mathf.Abs(transition.x) > Mathf.Abs(transition.y))
                if (prevPosition.x < curPosition.x)
                    for (int i = (int)prevPosition.x; i <= curPosition.x; i++)
                    {
                        // For prev (10,10) and cur (40,20), transition is (30,10); at i = 25,
                        // alpha is 0.5 and yp is 15.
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
        // Pushes the edits to the GPU without rebuilding mipmaps.
        sr.sprite.texture.Apply(false);
    }
    /// <summary>
    /// Inside a circle of diameter brushSize centred at (x, y), the brush texture's pixels at the
    /// same texel coordinates are written; outside it, the target keeps its own pixels.
    /// </summary>
    private void drawBrush(int x, int y)
    {
        // Truncated shift of tool.height*50 minus half the brush; for example, tool.height 2 with
        // brushSize 50 adds 75.
        y += (int)(tool.height*50-brushSize*.5f);
        int r = (int)(brushSize * .5f);
        int startx = Mathf.Min(Mathf.Max(x-r,0),bTex.width);
        int starty = Mathf.Min(Mathf.Max(y-r,0),bTex.height);
        int width = Mathf.Min(Mathf.Min(brushSize,tex.width-startx),x-startx+r);
        int height = Mathf.Min(Mathf.Min(brushSize,tex.height-starty),y-starty+r);
		// Offset of the clipped region inside the brush square; with x = 10 and r = 25, startx is
		// 0, width is 35 and u is 15.
		int u = startx-x+r;
        int v = starty-y+r;

        if(width >0 && height > 0)
        {
            c = bTex.GetPixels(startx, starty, width, height);
            curr = tex.GetPixels(startx,starty, width, height);
            int k,m;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
					k = i+v;
					m = j+u;
					// Equals (m-r)^2 + (k-r)^2 - r^2, which is positive outside the circle centred
					// at (r, r); with r = 25, the corner (0,0) gives 625 and the centre (25,25)
					// gives -625.
					if(m*m + k*k -2*r*(k+m) + r*r>0){
						c[i * width + j] = curr[i * width + j];
					}
                }
            }
			tex.SetPixels(startx, starty, width, height, c);
        }
        curr = null;
        c = null;
    }
}
