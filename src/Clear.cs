/*
 * Erases a round area of the sprite's texture under the pointer, making those pixels transparent,
 * and respawns water drops over every "point" object after each release. MouseToGameObject maps
 * the pointer to texture pixels. OnMouseDown seeds both positions, OnMouseDrag stamps once the
 * pointer has moved more than delta pixels, and OnMouseUp stamps the remaining stretch. draw
 * chooses between a single stamp and a pixel-by-pixel line, drawBrush writes the pixels, and the
 * texture is uploaded once per draw.
 */
using UnityEngine;

public class Clear : MonoBehaviour {

    public SpriteRenderer sr;       // our spriterenderer
    public SpriteRenderer brushTexture;       // our spriterenderer
    private Texture2D tex;      // texture of our image
    private Texture2D bTex;  // texture of the brush pattern     
    /// <summary>
    /// Filled in Start and indexed [x][y]: taken from brushTexture's pixels, or set to a 3 by 3
    /// plus shape of opaque white with transparent corners when no brush texture is assigned.
    /// </summary>
    private Color[][] brush;    // 2-dimensional pattern: for each pixel, store whether
    public float delta = 20;
    // to draw it or leave it transparent
    public int brushSize = 50;  // the size of our brush, in pixels
    public bool continuous = false;     // is drawing continuous
    // or dotted
    Color[] cc;         // cache.
    /// <summary>
    /// Pixel offsets added to every stamp centre in drawBrush, which moves the erased spot away
    /// from the pointer by that many texture pixels.
    /// </summary>
    public int deltaX, deltaY;

    Vector3 prevPosition = new Vector3();    // used to calculate the number
    Vector3 curPosition = new Vector3();     // of pixels to draw, if desired
    Vector3 transition = new Vector3();
    // continuous
    // Use this for initialization
   
	void Start ()
    {
        // The sprite's own texture is edited in place, so it must be readable for GetPixels and
        // SetPixels to work.
        tex = sr.sprite.texture;//получение текстур 
        if (brushTexture != null)//если кисть существует
        {
            bTex = brushTexture.sprite.texture;
            brush = new Color[bTex.width][]; // ширина кисти из ее текстур
            //задаем текстуру
            for (int i = 0; i < bTex.width; ++i)
            {
                brush[i] = new Color[bTex.height];
                for (int j = 0; j < bTex.height; ++j)
                {
                    brush[i][j] = bTex.GetPixel(i, j);
                }
            }
        }
        else
        {
            brush = new Color[][] 
            {   new Color[]{new Color(0,0,0,0), new Color(1,1,1,1), new Color(0,0,0,0)}, 
                new Color[]{new Color(1,1,1,1), new Color(1,1,1,1), new Color(1,1,1,1)}, 
                new Color[]{new Color(0,0,0,0), new Color(1,1,1,1), new Color(0,0,0,0)}
            };
        }
    }



    void OnMouseDown()
    {
      
        // Both positions start at the press point, so the first drag measures its movement from
        // here.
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
        // worldToLocalMatrix puts the point in the sprite's own space, so the sprite's position,
        // rotation and scale are already taken into account.
        mousePos = sr.transform.worldToLocalMatrix.MultiplyPoint(mousePos);//позиции мышки на нашу текстуру
        mousePos.z = 0;

        // Local units are multiplied by 100 and then shifted by half the texture size, so local
        // (0,0) lands at the texture centre. For a 512 by 512 texture, local (0.5, -1) becomes
        // pixel (306, 156).
        mousePos.x *= 100.0f;//увеличение позиции мыши для четкости 
        mousePos.y *= 100.0f;

        mousePos.x += tx.width * 0.5f; // найдем локальную позицию с-но ширины и высоты текстуры
        mousePos.y += tx.height * 0.5f;
        return mousePos;
    }
    void OnMouseUp()
    {
        // Stamping on release covers the last stretch that stayed under delta, so the end of a
        // stroke is kept.
        draw();
        addKapli();
    }

    void addKapli()
    {
        // Old drops are destroyed first, so each release leaves exactly one drop per "point"
        // object.
        GameObject[] dels = GameObject.FindGameObjectsWithTag("kaplya");
        foreach (GameObject g in dels) { Destroy(g); }
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("point"))
        {
            GameObject go = new GameObject("kaplya");
            go.AddComponent<SpriteRenderer>();
            MSprite ms = go.AddComponent<MSprite>();
            ms.src = "img/pm_spa/pm_spa/water/kaplya";
            BoxCollider2D bx = go.AddComponent<BoxCollider2D>();
            bx.isTrigger = true;
            go.transform.position = g.transform.position;
            go.renderer.sortingLayerName = "ui";
            go.renderer.sortingOrder = 3;
            go.tag = "kaplya";
            // Each drop slides 0.2 units down over one second from the point it was placed on.
            iTween.MoveTo(go, new Vector3(go.transform.position.x, go.transform.position.y - 0.2f,go.transform.position.z), 1f);
        }
    }
    void OnMouseDrag()
    {
        Vector3 mouse = MouseToGameObject(Input.mousePosition, sr, tex);
        curPosition.x = mouse.x;
        curPosition.y = mouse.y;
        transition = curPosition - prevPosition;

        // Stamping only after the pointer moves more than delta texture pixels keeps the number of
        // texture writes per stroke low.
        if (transition.magnitude > delta)//когда движемся по картинке 
        {
            draw();
            // prevPosition moves only after a stamp, so the next segment starts where this one
            // ended.
            prevPosition = curPosition;

          

        }
    }


    private Color[] c;
    private Color[] curr;

    void draw() 
    {
        if (continuous) 
        {
            // Continuous mode steps one pixel at a time along the axis with the larger movement
            // and interpolates the other, so the line has no gaps. From (0,0) to (30,10), i runs
            // from 0 to 30 and yp is 10*i/30 truncated, so i = 9 gives yp = 3.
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
            else {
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
        // Apply(false) uploads the edited pixels once per call without rebuilding mipmaps.
        sr.sprite.texture.Apply(false);
    }

    void drawBrush(int x, int y)
    {
       
            x += deltaX;
            y += deltaY;
       
        // The stamp covers a brushSize square centred on (x, y). Start and size are clamped to the
        // texture, so a stamp near an edge touches only the part inside, and a stamp fully outside
        // gets a non-positive size and writes nothing.
        int bs = (int)(this.brushSize * 0.5f);
        int startx = Mathf.Min(Mathf.Max(x - bs, 0), tex.width);
        int starty = Mathf.Min(Mathf.Max(y - bs, 0), tex.height);
        int sizex = Mathf.Min(Mathf.Min(brushSize, tex.width - startx), x - startx + bs);
        int sizey = Mathf.Min(Mathf.Min(brushSize, tex.height - starty), y - starty + bs);

        // newx and newy give where the clamped block starts inside the brush square. With bs 25
        // and x 10, startx is 0, newx is 15 and sizex is 35.
        int newx = startx - x + bs;
        int newy = starty - y + bs;

        if (sizex > 0 && sizey > 0)
        {
            // Every entry is set below, so the block needs no brush texture.
            c = new Color[sizex * sizey];
            curr = tex.GetPixels(startx, starty, sizex, sizey);
            int newj,newi;
            for (int i = 0; i < sizey; i++) 
            {
                for(int j=0;j<sizex;j++)
                {   
                    newj=i+newy;
                    newi=j+newx;
                    // This expression equals (newi-bs)² + (newj-bs)² - bs². Pixels outside the
                    // circle of radius bs around the brush centre keep their current colour, and
                    // pixels inside it become fully transparent.
                    if(newi*newi+newj*newj-2*bs*(newj+newi)+bs*bs>0)
                            c[i * sizex + j] = curr[i * sizex + j];
                    else c[i * sizex + j] = new Color(0, 0, 0, 0);

                }
            }
            tex.SetPixels(startx, starty, sizex, sizey, c);
        }

        curr = null;
        c = null;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
