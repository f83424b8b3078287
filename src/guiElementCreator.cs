/*
 * Previews an IMGUI element and builds the C# source that would recreate it, shown in a text area
 * behind a "Get Code" button. Each rect field holds divisors rather than pixels: x, y, width and
 * height are the screen or window size divided by them, so the generated code writes sw/ and sh/
 * expressions. LateUpdate refreshes the screen size and, in window mode, the window's own size and
 * the ww/ and wh/ prefixes. OnGUI draws the element directly, or inside a window through window2,
 * and picks currentStart and currentEnd; codeWindow joins those pieces with the ER divisors and
 * elementText.
 */
using UnityEngine;

/// <summary>
/// Lets the preview and the code window be drawn in the editor without entering play mode.
/// </summary>
[ExecuteInEditMode()]
internal class guiElementCreator : MonoBehaviour
{
    public enum Types
    {
        Button,
        Box,
        Label,
        Window,
        hSlider,
        vSlider
    }
    public Types ElementType;

    /// <summary>
    /// When set, the element is drawn inside a window sized from windowSize, and ER is divided into
    /// that window's size instead of the screen's.
    /// </summary>
    public bool isWindowScreen;
    /// <summary>
    /// Divisors of the screen width and height, not pixel values; x 4 on an 800-wide screen puts
    /// the window at 200.
    /// </summary>
    public Rect windowSize;
    Rect windowSizeDummy;

    public string elementText = "Button Text";
    /// <summary>
    /// Divisors for the element's rect: on an 800x600 screen, ER (4, 3, 2, 6) gives x 200, y 200,
    /// width 400 and height 100. A zero divisor gives an infinite coordinate rather than an
    /// exception, because the division is in float.
    /// </summary>
    public Rect ER;
    /// <summary>
    /// Opening and closing code text for the chosen element type, set while drawing and read by
    /// codeWindow.
    /// </summary>
    string currentStart;
    string currentEnd;

    private bool showWindow;

    /// <summary>
    /// Prefixes written before each divisor in the generated code; LateUpdate switches them to ww/
    /// and wh/ in window mode.
    /// </summary>
    private string currentSizeW = "sw/";
    private string currentSizeH = "sh/";

    //button
    private string btnStart = "if(GUI.Button(new Rect(";
    private string btnEnd = ")) {}";

    //box
    private string boxStart = "GUI.Box(new Rect(";
    private string boxEnd = ");";

    //Label
    private string labelStart = "GUI.Label(new Rect(";
    private string labelEnd = ");";

    //hslider
    private string hsStart = "float sliderValue = GUI.HorizontalSlider(new Rect(";
    /// <summary>
    /// Slider endings leave out the text argument, so codeWindow puts no quoted elementText in
    /// slider code.
    /// </summary>
    private string hsEnd = " sliderValue, 0, 100);";
    /// <summary>
    /// Live slider value used only by the preview; the generated code declares its own sliderValue.
    /// </summary>
    float hsTest = 1;

    //vslider
    private string vsStart = "float sliderValue = GUI.VerticalSlider(new Rect(";
    private string vsEnd = " sliderValue, 0, 100);";
    float vsTest = 1;

    //Window
    private string wndRectStart = "private Rect windowRect = new Rect(";

    private string wndStart = "if(showWindow) {windowRect = GUI.Window (0, windowRect, window,";
    private string wndEnd = ");}";

    Rect windowRect;
    Rect windowRect2;

    /// <summary>
    /// The field initializers read the screen size, and LateUpdate refreshes both values every
    /// frame so that resizes are followed.
    /// </summary>
    float sw = Screen.width;
    float sh = Screen.height;

    float ww;
    float wh;
    void Start()
    {
    }

    void LateUpdate()
    {
        sw = Screen.width;
        sh = Screen.height;

        if (isWindowScreen)
        {
            // Converts the windowSize divisors to a pixel rect; its width and height become ww and
            // wh for window2's layout.
            windowSizeDummy = new Rect(sw / windowSize.x, sh / windowSize.y, sw / windowSize.width, sh / windowSize.height);
            ww = windowSizeDummy.width;
            wh = windowSizeDummy.height;

            currentSizeW = "ww/";
            currentSizeH = "wh/";
        }

        else
        {
            currentSizeH = "sh/";
            currentSizeW = "sw/";
        }
    }

    /// <summary>
    /// Draws the generated code into the code window. Window mode wraps the element in a showWindow
    /// flag, a windowRect built from windowSize and a window function; a Window element instead
    /// yields a window declaration with an empty window function.
    /// </summary>
    void codeWindow(int winID)
    {
        if (isWindowScreen)
        {
            // The slider branch differs only in leaving out the quoted elementText after the rect.
            if (ElementType == Types.hSlider || ElementType == Types.vSlider)
            {
                GUI.TextArea(new Rect(0, 0, windowRect2.width, windowRect2.height), "private bool showWindow = false;\n " +
                                                   "\n" +
                                                   wndRectStart + "sw/" + windowSize.x + "f,sh/" + windowSize.y + "f,sw/" + windowSize.width + "f,sh/" + windowSize.height + "f);\n \n" +
                                                   wndStart + "\"Simple Window\"" + wndEnd + "\n\n" +
                                                   "void window(int winID) {\n" + currentStart +
                             currentSizeW + ER.x.ToString() + "f," + currentSizeH + ER.y.ToString() + "f," + currentSizeW + ER.width.ToString() + "f," + currentSizeH + ER.height.ToString() + "f)," + currentEnd + "\n}");
            }
            else
            {
                GUI.TextArea(new Rect(0, 0, windowRect2.width, windowRect2.height), "private bool showWindow = false;\n " +
                                                   "\n" +
                                                   wndRectStart + "sw/" + windowSize.x + "f,sh/" + windowSize.y + "f,sw/" + windowSize.width + "f,sh/" + windowSize.height + "f);\n \n" +
                                                   wndStart + "\"Simple Window\"" + wndEnd + "\n\n" +
                                                   "void window(int winID) {\n" + currentStart +
                                 currentSizeW + ER.x.ToString() + "f," + currentSizeH + ER.y.ToString() + "f," + currentSizeW + ER.width.ToString() + "f," + currentSizeH + ER.height.ToString() + "f),\"" + elementText + "\"" + currentEnd + "\n}");
            }
        }
        else if (ElementType == Types.hSlider || ElementType == Types.vSlider)
        {
            GUI.TextArea(new Rect(0, 0, windowRect2.width, windowRect2.height), currentStart +
                                 currentSizeW + ER.x.ToString() + "f," + currentSizeH + ER.y.ToString() + "f," + currentSizeW + ER.width.ToString() + "f," + currentSizeH + ER.height.ToString() + "f)," + currentEnd);
        }
        else if (ElementType == Types.Window)
        {
            GUI.TextArea(new Rect(0, 0, windowRect2.width, windowRect2.height), "private bool showWindow = false;\n \n" +
                                                  wndRectStart + currentSizeW + ER.x.ToString() + "f," + currentSizeH + ER.y.ToString() + "f," + currentSizeW + ER.width.ToString() + "f," + currentSizeH + ER.height.ToString() + "f); \n \n" +
                                                  currentStart + "\"" + elementText + "\"" + currentEnd + "\n\n" + "void window(int winID) { \n    //All windows elements goes here\n}");
        }
        else
        {
            GUI.TextArea(new Rect(0, 0, windowRect2.width, windowRect2.height), currentStart +
                                 currentSizeW + ER.x.ToString() + "f," + currentSizeH + ER.y.ToString() + "f," + currentSizeW + ER.width.ToString() + "f," + currentSizeH + ER.height.ToString() + "f),\"" + elementText + "\"" + currentEnd);
        }
    }

    void OnGUI()
    {
        // The code window rect is rebuilt from the screen size on each pass, so a dragged position
        // does not carry over.
        windowRect2 = new Rect(sw / 13.92f, sh / 19.09f, sw / 1.18f, sh / 1.33f);
        if (GUI.Button(new Rect(sw / 4.7f, sh / 1.05f, sw / 1.91f, sh / 21.52f), "Get Code"))
        {
            showWindow = showWindow ? false : true;
        }
        if (showWindow) windowRect2 = GUI.Window(1, windowRect2, codeWindow, "Code");
        if (!isWindowScreen)
        {

            if (ElementType == Types.Button)
            {
                currentStart = btnStart;
                currentEnd = btnEnd;

                GUI.Button(new Rect(sw / ER.x, sh / ER.y, sw / ER.width, sh / ER.height), elementText);
            }
            else if (ElementType == Types.Box)
            {
                currentStart = boxStart;
                currentEnd = boxEnd;

                GUI.Box(new Rect(sw / ER.x, sh / ER.y, sw / ER.width, sh / ER.height), elementText);
            }
            else if (ElementType == Types.Label)
            {
                currentStart = labelStart;
                currentEnd = labelEnd;

                GUI.Label(new Rect(sw / ER.x, sh / ER.y, sw / ER.width, sh / ER.height), elementText);
            }
            else if (ElementType == Types.hSlider)
            {
                currentStart = hsStart;
                currentEnd = hsEnd;

                hsTest = GUI.HorizontalSlider(new Rect(sw / ER.x, sh / ER.y, sw / ER.width, sh / ER.height), hsTest, 1, 100);
            }
            else if (ElementType == Types.vSlider)
            {
                currentStart = vsStart;
                currentEnd = vsEnd;

                vsTest = GUI.VerticalSlider(new Rect(sw / ER.x, sh / ER.y, sw / ER.width, sh / ER.height), vsTest, 1, 100);
            }
            else if (ElementType == Types.Window)
            {
                currentStart = wndStart;
                currentEnd = wndEnd;

                // The rect is rebuilt from ER on each pass, so the rect returned by GUI.Window is
                // not kept between frames.
                windowRect = new Rect(sw / ER.x, sh / ER.y, sw / ER.width, sh / ER.height);
                windowRect = GUI.Window(0, windowRect, window, elementText);
            }
        }
        else
        {
            // Window mode: window2 draws the element inside a window placed by windowSizeDummy.
            windowSizeDummy = GUI.Window(2, windowSizeDummy, window2, "Simple Window");
        }

    }

    void window(int winID)
    {
    }

    /// <summary>
    /// Same element choices as OnGUI, laid out against the window size ww and wh; the Window type
    /// has no branch here.
    /// </summary>
    void window2(int winID)
    {
        if (ElementType == Types.Button)
        {
            currentStart = btnStart;
            currentEnd = btnEnd;

            GUI.Button(new Rect(ww / ER.x, wh / ER.y, ww / ER.width, wh / ER.height), elementText);
        }
        else if (ElementType == Types.Box)
        {
            currentStart = boxStart;
            currentEnd = boxEnd;

            GUI.Box(new Rect(ww / ER.x, wh / ER.y, ww / ER.width, wh / ER.height), elementText);
        }
        else if (ElementType == Types.Label)
        {
            currentStart = labelStart;
            currentEnd = labelEnd;

            GUI.Label(new Rect(ww / ER.x, wh / ER.y, ww / ER.width, wh / ER.height), elementText);
        }
        else if (ElementType == Types.hSlider)
        {
            currentStart = hsStart;
            currentEnd = hsEnd;

            hsTest = GUI.HorizontalSlider(new Rect(ww / ER.x, wh / ER.y, ww / ER.width, wh / ER.height), hsTest, 1, 100);
        }
        else if (ElementType == Types.vSlider)
        {
            currentStart = vsStart;
            currentEnd = vsEnd;

            vsTest = GUI.VerticalSlider(new Rect(ww / ER.x, wh / ER.y, ww / ER.width, wh / ER.height), vsTest, 1, 100);
        }
    }
}
