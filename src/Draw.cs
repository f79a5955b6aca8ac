/*
 * Paints a round spot under the pointer by copying pixels from brushTexture's texture into the
 * same positions of the sprite's texture, so that image shows through wherever the user draws.
 * Pointer mapping, stroke spacing by delta and line walking work as in Clear. Here, both textures
 * are fetched on each press, and each stamp is shifted up by an amount taken from this object's
 * MSprite height.
 */
using UnityEngine;

public class Draw : MonoBehaviour
{

    public SpriteRenderer sr;       // our spriterenderer
    public SpriteRenderer brushTexture;       // our spriterenderer
    private Texture2D tex;      // texture of our image
    private Texture2D bTex;  // texture of the brush pattern     
    private Color[][] brush;    // 2-dimensional pattern: for each pixel, store whether
    public float delta = 20;
    // to draw it or leave it transparent
    public int brushSize = 50;  // the size of our brush, in pixels
    public bool continuous = false;     // is drawing continuous
    // or dotted
    Color[] cc;         // cache.

    Vector3 prevPosition = new Vector3();    // used to calculate the number
    Vector3 curPosition = new Vector3();     // of pixels to draw, if desired
    Vector3 transition = new Vector3();
    // continuous
    MSprite tool;
    // Use this for initialization

    void Start()
    {
        // The MSprite on this object supplies height_clear for the vertical shift in drawBrush.
        tool = GetComponent<MSprite>();
        
    }

    void OnMouseDown()
    {
        // The textures are read on every press, so a sprite swapped between strokes is picked up.
        tex = sr.sprite.texture;//получение текстур 
       
            // brushTexture must be assigned, because drawBrush reads every stamp from bTex.
            bTex = brushTexture.sprite.texture;
        
        Vector3 mouse = MouseToGameObject(Input.mousePosition, sr, tex);
        curPosition.x = mouse.x;//получение позиции мыши
        curPosition.y = mouse.y;
        prevPosition.x = mouse.x;
        prevPosition.y = mouse.y;
    }
    //скриптура для получени текстур 
    Vector3 MouseToGameObject(Vector3 mouse, SpriteRenderer sr, Texture2D tx)
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(mouse);
        // As in Clear, one local unit becomes 100 texture pixels, with the origin moved to the
        // texture centre.
        mousePos = sr.transform.worldToLocalMatrix.MultiplyPoint(mousePos);//позиции мышки на нашу текстуру
        mousePos.z = 0;

        mousePos.x *= 100.0f;//увеличение позиции мыши для четкости 
        mousePos.y *= 100.0f;

        mousePos.x += tx.width * 0.5f; // найдем локальную позицию с-но ширины и высоты текстуры
        mousePos.y += tx.height * 0.5f;
        return mousePos;
    }
    void OnMouseUp()
    {
        // Stamping on release draws the stretch the pointer covered after the last stamp that
        // stayed under delta.
        draw();

    }
    void OnMouseDrag()
    {
        Vector3 mouse = MouseToGameObject(Input.mousePosition, sr, tex);
        curPosition.x = mouse.x;
        curPosition.y = mouse.y;
        transition = curPosition - prevPosition;

        // Only movement beyond delta texture pixels triggers a stamp. prevPosition is updated
        // afterwards so segments join end to end.
        if (transition.magnitude > delta)//когда движемся по картинке 
        {
            draw();
            prevPosition = curPosition;



        }
    }


    private Color[] c;
    private Color[] curr;

    void draw()
    {
        if (continuous)
        {
            // For a move of (-5, 40), the y axis dominates, so j steps up one row at a time and x
            // shifts by -5*(j-prev.y)/40, truncated.
            if (Mathf.Abs(transition.x) > Mathf.Abs(transition.y))
            {
                if (prevPosition.x < curPosition.x)
                {
                    for (int i = (int)prevPosition.x; i <= curPosition.x; ++i)
                    {
                        float alpha = (i - prevPosition.x) / transition.x;
                        int yp = (int)(prevPosition.y + alpha * transition.y);
                        drawBrush(i, yp);
                    }
                }
                else
                {
                    for (int i = (int)prevPosition.x; i >= curPosition.x; --i)
                    {
                        float alpha = (i - prevPosition.x) / transition.x;
                        int yp = (int)(prevPosition.y + alpha * transition.y);
                        drawBrush(i, yp);
                    }
                }
            } 
            else
            {
                if (prevPosition.y < curPosition.y)
                {
                    for (int j = (int)prevPosition.y; j <= curPosition.y; ++j)
                    {
                        float alpha = (j - prevPosition.y) / transition.y;
                        int xp = (int)(prevPosition.x + alpha * transition.x);
                        drawBrush(xp, j);
                    }
                }
                else
                {

                    for (int j = (int)prevPosition.y; j >= curPosition.y; --j)
                    {
                        float alpha = (j - prevPosition.y) / transition.y;
                        int xp = (int)(prevPosition.x + alpha * transition.x);
                        drawBrush(xp, j);
                    }
                }
            }
        }

        else drawBrush((int)curPosition.x, (int)curPosition.y);
        // The pixels are uploaded once per draw without rebuilding mipmaps.
        sr.sprite.texture.Apply(false);
    }

    void drawBrush(int x, int y)
    {
            // Example: height_clear 2, brushSize 50 and a parent y scale of 1 give (100 - 25 - 15)
            // / 1 = 60 pixels upward. A parent scale of 2 halves this to 30.
            y += (int)((tool.height_clear*50 - brushSize * 0.5f-15) / sr.transform.parent.localScale.y);

        int bs = (int)(this.brushSize * 0.5f);
        // The block is read from both textures at the same coordinates, so both textures must
        // cover it for GetPixels to succeed, as they do when their sizes match.
        int startx = Mathf.Min(Mathf.Max(x - bs, 0), bTex.width);
        int starty = Mathf.Min(Mathf.Max(y - bs, 0), bTex.height);
        int sizex = Mathf.Min(Mathf.Min(brushSize, tex.width - startx), x - startx + bs);
        int sizey = Mathf.Min(Mathf.Min(brushSize, tex.height - starty), y - starty + bs);

        int newx = startx - x + bs;
        int newy = starty - y + bs;

        if (sizex > 0 && sizey > 0)
        {
            // c starts as the brush image's block. Pixels outside the circle are then replaced by
            // the current colours, so only the disc shows the brush image.
            c = bTex.GetPixels(startx, starty, sizex, sizey);
            curr = tex.GetPixels(startx, starty, sizex, sizey);
            int newj, newi;
            for (int i = 0; i < sizey; i++)
            {
                for (int j = 0; j < sizex; j++)
                {
                    newj = i + newy;
                    newi = j + newx;
                    // This expression equals (newi-bs)² + (newj-bs)² - bs², so a positive value
                    // means the pixel lies outside the circle of radius bs around the stamp
                    // centre.
                    if (newi * newi + newj * newj - 2 * bs * (newj + newi) + bs * bs > 0)
                        c[i * sizex + j] = curr[i * sizex + j];
                }
            }
            tex.SetPixels(startx, starty, sizex, sizey, c);
        }

        curr = null;
        c = null;
    }
   
}
