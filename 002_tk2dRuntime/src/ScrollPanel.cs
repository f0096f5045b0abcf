/*
 * Scrolls a panel along one axis by dragging with the primary mouse button or touch, with inertia,
 * deceleration and a spring-back when the panel passes its limits. Each frame, Update reads the
 * pointer in screen fractions, turns one frame's movement into PanelDeltaY or PanelDeltaX, and
 * moves the panel by that delta times the screen height or width. The vertical and horizontal Init
 * methods count items by tag, derive rows or columns, then call SetMaxScroll, which needs the item
 * size already set.
 */
using UnityEngine;

public class ScrollPanel : MonoBehaviour
{
    /// <summary>
    /// This is the per-frame vertical movement as a fraction of screen height; the panel's y drops
    /// by PanelDeltaY times Screen.height on each frame it is applied.
    /// </summary>
    private float PanelDeltaY;
    /// <summary>
    /// Horizontal counterpart, scaled by Screen.width.
    /// </summary>
    private float PanelDeltaX;

    /// <summary>
    /// True only while the pointer is held in the lower (or left) three quarters of the screen and
    /// has moved at least 0.02 of the screen from its start.
    /// </summary>
    private bool isDraggingPanel = false;
    private Vector2 touchStart;
    private Vector2 touchLast;
    /// <summary>
    /// Cleared when a drag begins and set again once coasting inside the limits slows below 0.001;
    /// IsPanelFixed reports it.
    /// </summary>
    private bool isPanelFixed = true;

    // SET THESE 
    public GameObject ScrollablePanel;
    public bool Enabled = true;
    public bool VertScroll = false;
    /// <summary>
    /// These limits are compared with the panel's world y or x, depending on VertScroll; past
    /// either one, the panel springs back when not dragged.
    /// </summary>
    public float ScrollMin = 0;
    public float ScrollMax = 0;
    /// <summary>
    /// The spring target is pushed slightly past the limit so the panel settles inside the range
    /// rather than exactly on it.
    /// </summary>
    private float fuzz = 0.01f;
    /// <summary>
    /// Coasting speed is multiplied by this every frame, so a delta of 0.01 falls under the 0.001
    /// stop threshold after 22 frames.
    /// </summary>
    private float decelRate = 0.9f;

    /// <summary>
    /// A non-zero value places the panel on the scroll axis at Start and in each Init method, also
    /// setting its z to 0; 0 leaves the panel where it is.
    /// </summary>
    public float startPos = 0f;
    public float ItemWidth = 0f;
    public float ItemHeight = 0f;
    public int Rows = 0;
    public int Cols = 0;
    /// <summary>
    /// GetTotalItems counts objects with this tag when no item count has been set.
    /// </summary>
    public string itemTagToFind = null;
    /// <summary>
    /// With a hard stop, a drag beyond that limit stops updating the delta.
    /// </summary>
    public bool hardStopAtMin = false;
    public bool hardStopAtMax = false;

    /// <summary>
    /// Zero or less means the count is unknown, which triggers a tag count on the next row or
    /// column calculation; SetNumItems sets it directly.
    /// </summary>
    private int numItemsOnScrollPanel = 0;

    /// <summary>
    /// yPos is a copy of the panel's y, refreshed on each enabled frame.
    /// </summary>
    [HideInInspector]
    public float yPos;
    
    void Start()
    {
        if (startPos != 0f)
        {
            SetStartPos();
        }
    }

    void Update()
    {
        if (ScrollablePanel)
        {
            if (Enabled)
            {
                // The position is read once per frame, and every move below is relative to it.
                float yOffset = ScrollablePanel.transform.position.y;
                float xOffset = ScrollablePanel.transform.position.x;
                float zOffset = ScrollablePanel.transform.position.z;
                yPos = yOffset;

                if (VertScroll)
                {
                    // A new press records its start in screen fractions, 0 to 1 on each axis; the
                    // drag test later measures from here.
                    if (Input.GetMouseButtonDown(0))
                    {
                        // Start of touch
                        touchStart = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
                        touchLast = touchStart;
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        Vector2 touchPos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
                        // touchDelt is the previous position minus the current one, so moving the
                        // pointer up gives a negative y delta. Subtracting the scaled delta then
                        // moves the panel up with the pointer.
                        Vector2 touchDelt = touchLast - touchPos;

                        // Touching!
                        if (touchPos.y <= 0.75)
                        {
                            // Check to see if this is a touch or a drag
                            if ((touchStart - touchPos).magnitude >= 0.02)
                            {
                                // This is reached only with the pointer in the lower three
                                // quarters of the screen and at least 0.02 of the screen from
                                // where it went down; shorter moves count as a tap. Past a
                                // hard-stopped limit, the local yOffset is set to that limit and
                                // the old PanelDeltaY is kept. Later this frame, the panel is
                                // placed at the limit shifted by that delta.
                                if (hardStopAtMin && yOffset < ScrollMin)
                                {
                                    yOffset = ScrollMin;
                                }
                                else if (hardStopAtMax && yOffset > ScrollMax)
                                {
                                    yOffset = ScrollMax;
                                }
                                else
                                {
                                    PanelDeltaY = touchDelt.y;
                                }

                                isDraggingPanel = true;
                                isPanelFixed = false;
                            }
                            else
                            {
                                isDraggingPanel = false;
                            }
                        }
                        else
                        {
                            // Moving into the top quarter of the screen ends the drag and hands
                            // the panel to the coasting logic below.
                            isDraggingPanel = false;
                        }

                        // touchLast is updated on every held frame, so touchDelt is always one
                        // frame's movement.
                        touchLast = touchPos;
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        isDraggingPanel = false;
                        // On release at or past a limit, the delta becomes the overshoot divided
                        // by 5000, which starts the spring-back on this same frame.
                        if (yOffset <= ScrollMin)
                        {
                            PanelDeltaY = (yOffset - ScrollMin) / 5000;
                        }
                        else if (yOffset >= ScrollMax)
                        {
                            PanelDeltaY = (yOffset - ScrollMax) / 5000;
                        }
                    }

                    // When not dragging, the panel springs back if it is outside the limits and
                    // otherwise coasts with deceleration.
                    if (!isDraggingPanel)
                    {
                        if (yOffset < ScrollMin)
                        {
                            if (PanelDeltaY >= 0)
                            {
                                // The panel is still heading further below the minimum, so the
                                // delta is reversed and cut to a tenth: 0.02 becomes -0.002.
                                PanelDeltaY *= -0.1f;
                            }
                            else
                            {
                                // This is the spring step toward the minimum. With yOffset 50
                                // below ScrollMin and a screen height of 800, the delta is about
                                // -0.01, so the panel rises about 8 units, roughly 16% of the gap,
                                // each frame.
                                PanelDeltaY = (yOffset - ScrollMin - fuzz) / 5000;
                            }

                            ScrollablePanel.transform.position = new Vector3(xOffset, yOffset - PanelDeltaY * Screen.height, zOffset);
                        }
                        else if (yOffset >= ScrollMax)
                        {
                            // This mirrors the minimum case for a panel at or above ScrollMax,
                            // with fuzz added so the target lies just inside.
                            if (PanelDeltaY <= 0)
                            {
                                PanelDeltaY *= -0.1f;
                            }
                            else
                            {
                                PanelDeltaY = (yOffset - ScrollMax + fuzz) / 5000;
                            }

                            ScrollablePanel.transform.position = new Vector3(xOffset, yOffset - PanelDeltaY * Screen.height, zOffset);
                        }
                        else
                        {
                            // Inside the range, movement decays by decelRate until its size drops
                            // below 0.001. The panel then counts as fixed, and the small leftover
                            // delta is not applied.
                            if (PanelDeltaY >= 0.001f || PanelDeltaY <= -0.001f)
                            {
                                PanelDeltaY = PanelDeltaY * decelRate;
                                ScrollablePanel.transform.position = new Vector3(xOffset, yOffset - PanelDeltaY * Screen.height, zOffset);
                            }
                            else
                            {
                                isPanelFixed = true;
                            }
                        }
                    }
                    else
                    {
                        // While dragging, the panel follows the latest delta.
                        ScrollablePanel.transform.position = new Vector3(xOffset, yOffset - PanelDeltaY * Screen.height, zOffset);
                    }
                }
                else
                {
                    // Horizontal mode repeats the vertical logic on x, scaled by Screen.width.
                    if (Input.GetMouseButtonDown(0))
                    {
                        // Start of touch
                        touchStart = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
                        touchLast = touchStart;
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        Vector2 touchPos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
                        Vector2 touchDelt = touchLast - touchPos;

                        // Touching!
                        if (touchPos.x <= 0.75f)
                        {
                            // Check to see if this is a touch or a drag
                            if ((touchStart - touchPos).magnitude >= 0.02)
                            {
                                // The same tap-or-drag gate applies, but on the left three
                                // quarters of the screen.
                                if (hardStopAtMin && xOffset < ScrollMin)
                                {
                                    xOffset = ScrollMin;
                                }
                                else if (hardStopAtMax && xOffset > ScrollMax)
                                {
                                    xOffset = ScrollMax;
                                }
                                else
                                {
                                    // The sign is flipped compared with the vertical branch, so
                                    // the panel's x moves opposite to the pointer's x.
                                    PanelDeltaX = touchDelt.x * -1f;
                                }

                                isDraggingPanel = true;
                                isPanelFixed = false;

                            }
                            else
                            {
                                isDraggingPanel = false;
                            }
                        }
                        else
                        {
                            isDraggingPanel = false;
                        }

                        touchLast = touchPos;
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        isDraggingPanel = false;
                        if (xOffset <= ScrollMin)
                        {
                            // Release starts the same overshoot-over-5000 spring as the vertical
                            // branch.
                            PanelDeltaX = (xOffset - ScrollMin) / 5000;
                        }
                        else if (xOffset >= ScrollMax)
                        {
                            PanelDeltaX = (xOffset - ScrollMax) / 5000;
                        }
                    }

                    if (!isDraggingPanel)
                    {
                        if (xOffset < ScrollMin)
                        {
                            if (PanelDeltaX >= 0)
                            {
                                PanelDeltaX *= -0.1f;
                            }
                            else
                            {
                                PanelDeltaX = (xOffset - ScrollMin - fuzz) / 5000;
                            }

                            ScrollablePanel.transform.position = new Vector3(xOffset - PanelDeltaX * Screen.width, yOffset, zOffset);
                        }
                        else if (xOffset >= ScrollMax)
                        {
                            if (PanelDeltaX <= 0)
                            {
                                PanelDeltaX *= -0.1f;
                            }
                            else
                            {
                                PanelDeltaX = (xOffset - ScrollMax + fuzz) / 5000;
                            }

                            ScrollablePanel.transform.position = new Vector3(xOffset - PanelDeltaX * Screen.width, yOffset, zOffset);
                        }
                        else
                        {
                            if (PanelDeltaX >= 0.001f || PanelDeltaX <= -0.001f)
                            {
                                PanelDeltaX = PanelDeltaX * decelRate;
                                ScrollablePanel.transform.position = new Vector3(xOffset - PanelDeltaX * Screen.width, yOffset, zOffset);
                            }
                            else
                            {
                                isPanelFixed = true;
                            }
                        }
                    }
                    else
                    {
                        ScrollablePanel.transform.position = new Vector3(xOffset - PanelDeltaX * Screen.width, yOffset, zOffset);
                    }
                }
            }// end enabled
        }
        else
            Debug.Log("ScrollPanel object not found");
    }

    // DEPRECATED, but still used...
    public void InitScrollPanel(bool isVertical, float scrollMin, float scrollMax)
    {
        // Both limits are set directly here, with no item counting and no SetMaxScroll.
        VertScroll = isVertical;
        ScrollMin = scrollMin;
        ScrollMax = scrollMax;
        if (startPos != 0f)
        {
            SetStartPos();
        }
    }

    // NEW - Use this to initialize vertical panels instead
    public void InitVertScrollPanel(float scrollMin, int numCols, float itemHeight)
    {
        VertScroll = true;
        ScrollMin = scrollMin;
        ItemHeight = itemHeight;
        // ScrollMin and ItemHeight are assigned first because SetMaxScroll, reached through this
        // call, reads both.
        SetRowsFromColumns(numCols);
        if (startPos != 0f)
        {
            SetStartPos();
        }
    }

    // NEW - Use this to initialize horizontal panels instead
    public void InitHorizScrollPanel(float scrollMin, int numRows, float itemWidth)
    {
        VertScroll = false;
        ScrollMin = scrollMin;
        ItemWidth = itemWidth;
        // The same order applies: ItemWidth must be set before the column calculation reaches
        // SetMaxScroll.
        SetColumnsFromRows(numRows);
        if (startPos != 0f)
        {
            SetStartPos();
        }
    }

    public int GetTotalItems(string tagToFind)
    {
        // An empty tag logs and returns 0; otherwise the result is the number of active objects
        // carrying the tag.
        if (tagToFind != string.Empty)
        {
            GameObject[] itemObjs = GameObject.FindGameObjectsWithTag(tagToFind);
            Debug.Log("GetTotalItems returned: " + itemObjs.Length);
            return itemObjs.Length;
        }
        else
        {
            Debug.Log("Invalid item tag on Scroll Panel");
            return 0;
        }
    }

    public void SetRowsFromColumns()
    {
        // The tag count runs only while no positive count is cached, so later calls reuse the
        // cached value.
        if (numItemsOnScrollPanel <= 0)
        {
            numItemsOnScrollPanel = GetTotalItems(itemTagToFind);
        }
        if (Cols > 0)
        {
            // Rows is the ceiling of items over columns: 10 items in 3 columns gives 3, plus 1 for
            // the remainder, so 4 rows.
            Rows = numItemsOnScrollPanel / Cols;
            if ((numItemsOnScrollPanel % Cols) != 0)
            {
                Rows++;
            }
            SetMaxScroll();
        }
        else
        {
            Debug.Log("ScrollPanel Err: Invalid Column amount");
        }
    }

    public void SetRowsFromColumns(int myCols)
    {
        if (numItemsOnScrollPanel <= 0)
        {
            numItemsOnScrollPanel = GetTotalItems(itemTagToFind);
        }
        // A zero or negative column count logs and leaves Rows, Cols and ScrollMax unchanged.
        if (myCols > 0)
        {
            Cols = myCols;
            Rows = numItemsOnScrollPanel / Cols;
            if ((numItemsOnScrollPanel % Cols) != 0)
            {
                Rows++;
            }
            SetMaxScroll();
        }
        else
        {
            Debug.Log("ScrollPanel Err: Invalid Column amount");
        }
    }

    public void SetColumnsFromRows()
    {
        if (numItemsOnScrollPanel <= 0)
        {
            numItemsOnScrollPanel = GetTotalItems(itemTagToFind);
        }
        if (Rows > 0)
        {
            // Columns also round up: 7 items in 2 rows gives 4 columns.
            Cols = numItemsOnScrollPanel / Rows;
            if ((numItemsOnScrollPanel % Rows) != 0)
            {
                Cols++;
            }
            SetMaxScroll();
        }
        else
        {
            Debug.Log("ScrollPanel Err: Invalid Row amount");
        }
    }

    public void SetColumnsFromRows(int myRows)
    {
        if (numItemsOnScrollPanel <= 0)
        {
            numItemsOnScrollPanel = GetTotalItems(itemTagToFind);
        }
        if (myRows > 0)
        {
            Rows = myRows;
            Cols = numItemsOnScrollPanel / Rows;
            if ((numItemsOnScrollPanel % Rows) != 0)
            {
                Cols++;
            }
            SetMaxScroll();
        }
        else
        {
            Debug.Log("ScrollPanel Err: Invalid Row amount");
        }
    }

    public void SetMaxScroll()
    {
        Debug.Log("Screen Height: " + Screen.height);
        float smallestScroll;
        if (VertScroll == true)
        {
            // smallestScroll is one screen divided by the row count. With height 800, 4 rows and
            // ItemHeight 300, smallestScroll is 200 and the content is 1200; 1200/200 is at least
            // 1, so ScrollMax becomes 1200 - 800 = 400.
            smallestScroll = (float)Screen.height / Rows;
            if (ItemHeight > 0f)
            {
                ScrollMax = ItemHeight * Rows;
                // Content smaller than one screen-per-row step leaves no range, so ScrollMax
                // equals ScrollMin. With 0 rows, the float division gives infinity, the ratio is
                // 0, and this branch is taken.
                if ((ScrollMax / smallestScroll) < 1f)
                {
                    ScrollMax = ScrollMin;
                }
                else
                {
                    ScrollMax -= Screen.height;
                }
            }
            else
            {
                Debug.Log("SetMaxScroll failed: Need ItemHeight");
            }
        }
        else
        {
            smallestScroll = (float)Screen.width / Cols;
            if (ItemWidth > 0f)
            {
                // This is the horizontal version of the same calculation, using widths and
                // columns.
                ScrollMax = ItemWidth * Cols;
                if ((ScrollMax / smallestScroll) < 1f)
                {
                    ScrollMax = ScrollMin;
                }
                else
                {
                    ScrollMax -= Screen.width;
                }
            }
            else
            {
                Debug.Log("SetMaxScroll failed: Need ItemWidth");
            }
        }
    }

    public void SetStartPos()
    {
        if (VertScroll)
        {
            ScrollablePanel.transform.position = new Vector3(ScrollablePanel.transform.position.x, startPos, 0);
        }
        else
        {
            ScrollablePanel.transform.position = new Vector3(startPos, ScrollablePanel.transform.position.y, 0); ;
        }
    }

    public void SetNumItems(int items)
    {
        // Setting a positive count here stops the row and column methods from counting by tag.
        numItemsOnScrollPanel = items;
    }

    public int GetNumItems()
    {
        return numItemsOnScrollPanel;
    }

    public bool IsPanelFixed()
    {
        return isPanelFixed;
    }

    public void SetHardStopMin()
    {
        // These setters only switch the flags read during a drag; soft stops let a drag run past a
        // limit and spring back afterwards.
        hardStopAtMin = true;
    }

    public void SetHardStopMax()
    {
        hardStopAtMax = true;
    }

    public void SetHardStopMinAndMax()
    {
        hardStopAtMax = true;
        hardStopAtMin = true;
    }

    public void SetSoftStopMin()
    {
        hardStopAtMin = false;
    }

    public void SetSoftStopMax()
    {
        hardStopAtMax = false;
    }

    public void SetSoftStopMinAndMax()
    {
        hardStopAtMax = false;
        hardStopAtMin = false;
    }
}
