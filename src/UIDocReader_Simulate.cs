/*
 * Builds a vertical layout of pooled NGUI labels, sprites and textures from a tagged text
 * document. ParseText repeatedly asks JudgeHandleSequence for the earliest text or image block and
 * strips its inline value tags with the Parse*Param methods. Whatever text remains becomes the
 * label text or sprite name, and the block is then cut out of the working string. Each widget is
 * taken from a per-type pool and placed at a running y that moves down by its height plus
 * VerticalInterval. SpriteNumberUICtrller separately shows a non-negative integer as one sprite
 * per decimal digit.
 */
using UnityEngine;
using System.Collections.Generic;

// 這個使用於有使用到物件池的案例
public class SimulateReaderBase : SimulateReaderMethodBase.Method {

    #region Condition test

    // 起始Y位置
    public float                StartYPos;
    // 預設深度
    public int                  DefaultDepth;
    // 使用的貼圖
    public Texture2D[]          Images;
    // 使用的圖集
    public UIAtlas[]            Atlases;
    // 物件池的父物件
    public Transform            _PoolParent;
    // 使用中物件的父物件
    public Transform            ActiveParent;

    // 總寬度上限
    public int                  FieldWidth = 1000;
    
    // 文字高度間隔
    public int                  VerticalInterval = 5;

    // 預設字型大小
    public int                  DefaultFontSize = 32;
    // 預設顏色
    public Color32              DefaultColor = new Color32( 255, 255, 255, 255 );
    // 預設文字特效顏色
    public Color32              DefaultTextEffColor = new Color32( 0, 0, 0, 255 );
    // 預設文字特效偏移
    public Vector2              DefaultTextEffDist = new Vector2( 1f, 1f );
    // 預設文字對齊
    public NGUIText.Alignment   DefaultAlign = NGUIText.Alignment.Left;
    // 預設的預製物，Label
    public GameObject           TextTemplate;
    // 預設的預製物，Sprite
    public GameObject           SpriteTemplate;
    // 預設的預製物，Texture
    public GameObject           TextureTemplate;

    #endregion

    #region Hide test
    /// <summary>
    /// Each widget type keeps two lists. The Get*Obj methods move an object from the pool list to
    /// the active list, and the Recycle*Obj methods move it back under PoolParent.
    /// </summary>
    protected List<UILabel>         TextPoolObjs = new List<UILabel>(); 
    protected List<UILabel>         TextActiveObjs = new List<UILabel>(); 
    protected List<UISprite>        SpritePoolObjs = new List<UISprite>(); 
    protected List<UISprite>        SpriteActiveObjs = new List<UISprite>(); 
    protected List<UITexture>       TexturePoolObjs = new List<UITexture>(); 
    protected List<UITexture>       TextureActiveObjs = new List<UITexture>(); 

    /// <summary>
    /// Block markers: a text block is the content between TextBeginNode and TextEndNode, an image
    /// block the content between the image markers. Any block containing SkipNode is dropped
    /// without creating a widget.
    /// </summary>
    protected string                TextBeginNode = "【BeginText】";
    protected string                TextEndNode = "【EndText】";
    protected string                ImageBeginNode = "【BeginImage】";
    protected string                ImageEndNode = "【EndImage】";
    protected string                SkipNode = "【skip】";
    /// <summary>
    /// Value tags open with one of these strings and close with EndValueNode, for example
    /// 【width=300】. Each one found is removed from the block, so it never reaches the displayed
    /// text or the sprite name.
    /// </summary>
    protected string                DepthValueNode = "【depth=";
    protected string                ColorValueNode = "【color=";
    protected string                WidthValueNode = "【width=";
    protected string                HeightValueNode = "【height=";
    protected string                XOffsetValueNode = "【xoffset=";
    protected string                YOffsetValueNode = "【yoffset=";
    protected string                FontSizeValueNode = "【fontsize=";
    protected string                XSpacingValueNode = "【xspacing=";
    protected string                YSpacingValueNode = "【yspacing=";
    protected string                AlignValueNode = "【align=";
    protected string                TextEffValueNode = "【effect=";
    protected string                TextEffColorValueNode = "【effectcolor=";
    protected string                AtlasIndexValueNode = "【atlasindex=";
    protected string                ImageIndexValueNode = "【imageindex=";
    protected string                EndValueNode = "】";
    #endregion

    #region Property
    /// <summary>
    /// Created lazily with GenerateObject as a child named "Pool" when no pool parent is assigned.
    /// </summary>
    protected Transform PoolParent
    {
        get
        {
            if( _PoolParent == null )
            {
                _PoolParent = GenerateObject( "Pool" , this.transform ).transform;
            }

            return _PoolParent;
        }
    }
    #endregion

    #region Public Method
    /// <summary>
    /// Recycling runs before each pool clear, so active objects first return to their pools and are
    /// then emptied along with them.
    /// </summary>
    public void Clear()
    {
        RecycleAllTextObjs( );
        ClearTextPool( );

        RecycleAllSpriteObjs( );
        ClearSpritePool( );

        RecycleAllTextureObjs( );
        ClearTexturePool( );
    }

    public void ParseText( TextAsset docAsset )
    {
        ParseText( docAsset.text );
    }

    /// <summary>
    /// Recycles every active widget up front, so each call rebuilds the whole layout from the
    /// pools. The string is consumed block by block until neither begin marker remains.
    /// </summary>
    public virtual void ParseText( string info /* dil string */)
    {
        RecycleAllTextObjs();
        RecycleAllSpriteObjs();
        RecycleAllTextureObjs();

        float yTotal = StartYPos;
        // A value of -1 makes each placed widget push yTotal downward, since NGUI's y axis points
        // up.
        int yDir = -1;
        string frontString = "";
        string content = "";
        Vector3 position = Vector3.zero;

        HandleType handType = JudgeHandleSequence( info );

        // 畫布物件
        UIWidget _TempObj = null;
        // 文字物件
        UILabel _TempLabelObj = null;
        // 精靈物件
        UISprite _TempSpriteObj = null;
        // 貼圖物件
        UITexture _TempTextureObj = null;

        while ( handType != HandleType.None )
        {
            // x is reset to zero for every block, so an xoffset affects only the widget it belongs
            // to.
            position = yTotal * Vector3.up;     // Y-Translate

            float inputYOffset = 0;
            #region 解析文字
            switch ( handType )
            {
                #region HandleType.Text
                case HandleType.Text:
                #region 文字解析處理
                // frontString keeps the raw block for the later Replace; content is the copy that
                // the tag parsers strip.
                frontString = GetBetweenString( info , TextBeginNode , TextEndNode );
                // A skipped block creates no widget and leaves yTotal unchanged, but it is still
                // removed from info below.
                if( !frontString.Contains( SkipNode ) )
                {
                    content = frontString;
                    _TempLabelObj = GetTextObj(position);
                    _TempObj = _TempLabelObj;

                    // 寬度大小
                    if( content.Contains( WidthValueNode ) )
                    {
                        // Only the upper bound is enforced; a width of 1500 with FieldWidth 1000
                        // becomes 1000.
                        int widthValue = ParseIntParam( ref content , WidthValueNode );
                        // 不可超過總寬
                        _TempObj.width = widthValue > FieldWidth ? FieldWidth : widthValue;
                    }
                    else
                    {
                        // 使用預設寬度
                        _TempObj.width = FieldWidth;
                    }

                    // 高度大小
                    if( content.Contains( HeightValueNode ) )
                    {
                        // Widget 元件可以指定高度的Overflow選項有兩個可以選，我必需做個區隔
                        // 只有這個選項的時候有指定高度的作用.
                        _TempLabelObj.overflowMethod = UILabel.Overflow.ClampContent;
                        _TempObj.height = ParseIntParam( ref content , HeightValueNode );
                    }
                    else
                    {
                        // 沒有這項指定就直接跟著內容物大小來做適應
                        _TempLabelObj.overflowMethod = UILabel.Overflow.ResizeHeight;
                    }

                    // 物件深度
                    if( content.Contains( DepthValueNode ) )
                    {
                        _TempObj.depth = ParseIntParam( ref content , DepthValueNode );
                    }
                    else
                    {
                        // 使用預設深度
                        _TempObj.depth = DefaultDepth;
                    }

                    // 物件顏色
                    if( content.Contains( ColorValueNode ) )
                    {
                        _TempObj.color = ParseColorParam( ref content , ColorValueNode );
                    }
                    else
                    {
                        // 使用預設物件顏色
                        _TempObj.color = DefaultColor;
                    }

                    // 位置偏移
                    if( content.Contains( XOffsetValueNode ) )
                    {
                        position.x += ParseFloatParam( ref content , XOffsetValueNode );
                    }

                    if( content.Contains( YOffsetValueNode ) )
                    {
                        // The offset moves this widget and is kept in inputYOffset, so the spacing
                        // rules below can tell an offset block from a plain one.
                        inputYOffset += ParseFloatParam( ref content , YOffsetValueNode );
                        position.y += inputYOffset;
                    }

                    // 文字與文字間的偏移
                    if( content.Contains( XSpacingValueNode ) )
                    {
                        _TempLabelObj.spacingX = ParseIntParam( ref content , XSpacingValueNode );
                    }
                    else
                    {
                        // 使用預設文字間偏移
                        _TempLabelObj.spacingX = 0;
                    }

                    if( content.Contains( YSpacingValueNode ) )
                    {
                        _TempLabelObj.spacingY = ParseIntParam( ref content , YSpacingValueNode );
                    }
                    else
                    {
                        // 使用預設文字間偏移
                        _TempLabelObj.spacingY = 0;
                    }

                    // 字型大小
                    if( content.Contains( FontSizeValueNode ) )
                    {
                        _TempLabelObj.fontSize = ParseIntParam( ref content , FontSizeValueNode );
                    }
                    else
                    {
                        // 使用預設字型大小
                        _TempLabelObj.fontSize = DefaultFontSize;
                    }

                    // 文字排列方向
                    if( content.Contains( AlignValueNode ) )
                    {
                        // Matching is case-insensitive; any other value falls back to
                        // DefaultAlign.
                        string value = ParseStringParam( ref content , AlignValueNode ).ToLower();
                        switch( value )
                        {
                            case "center":
                            _TempLabelObj.alignment = NGUIText.Alignment.Center;
                            break;

                            case "left":
                            _TempLabelObj.alignment = NGUIText.Alignment.Left;
                            break;

                            case "right":
                            _TempLabelObj.alignment = NGUIText.Alignment.Right;
                            break;
                            
                            default:
                            _TempLabelObj.alignment = DefaultAlign;
                            break;
                        }
                    }
                    else
                    {
                        // 使用預設對應方式
                        _TempLabelObj.alignment = DefaultAlign;
                    }

                    // 文字的特效描邊與陰影
                    if( content.Contains( TextEffValueNode ) )
                    {
                        // The value is a style, optionally followed by two distances, as in
                        // "shadow,2,3". An unknown style sets Effect.None but still reads the
                        // distances.
                        string[] theArrayString = ParseStringParam( ref content , TextEffValueNode ).ToLower().Split(',');
                        switch(  theArrayString[0] )
                        {
                            case "shadow":
                            _TempLabelObj.effectStyle = UILabel.Effect.Shadow;
                            break;

                            case "outline":
                            _TempLabelObj.effectStyle = UILabel.Effect.Outline;
                            break;

                            case "outline8":
                            _TempLabelObj.effectStyle = UILabel.Effect.Outline8;
                            break;
                            default:
                            _TempLabelObj.effectStyle = UILabel.Effect.None;
                            break;                         
                        }

                        // Exactly three parts are needed for custom distances; "outline,2" uses
                        // DefaultTextEffDist.
                        if( theArrayString.Length == 3 )
                        {
                            // 有指定特效偏移大小
                            _TempLabelObj.effectDistance = new Vector2( ParseStringToInt( theArrayString[1] ) , ParseStringToInt( theArrayString[2] ) );
                        }
                        else
                        {
                            // 沒指定大小，使用預設大小
                            _TempLabelObj.effectDistance = DefaultTextEffDist;
                        }
                    }
                    else
                    {
                        _TempLabelObj.effectStyle = UILabel.Effect.None;
                    }
                    
                    // 文字的特效描邊或陰影顏色
                    if( content.Contains( TextEffColorValueNode ) )
                    {
                        _TempLabelObj.effectColor = ParseColorParam( ref content , TextEffColorValueNode );
                    }
                    else
                    {
                        _TempLabelObj.effectColor = DefaultTextEffColor;
                    }

                    // 內容物設定
                    _TempLabelObj.text = content;

                    // 位置設定
                    _TempObj.transform.localPosition = position;

                    // 下一個文件物件整體的偏移量 ， 有特別指定Y高度類的值為0
                    // 每次增減Y高度類的值為也要記錄下來，不然下個疊合條件會判定為0就錯誤了
                    if( inputYOffset == 0 )
                    {
                        // Example: StartYPos 0, a label 40 high and VerticalInterval 5 give yTotal
                        // -45, which is where the next widget's top edge goes.
                        yTotal += ( _TempObj.height + VerticalInterval ) * yDir;
                    }
                    else
                    {
                        // With yTotal -100 and height 40: an offset of +20 puts the top at -80 and
                        // the bottom at -120, below -100, so yTotal becomes -80 - 45 = -125. An
                        // offset of +60 gives a bottom of -80, so yTotal stays at -100. An offset
                        // of -20 always advances, giving -120 - 45 = -165.
                        float nextHeight = yTotal + inputYOffset;
                        // 如果Y值是往上加則要檢查前一個物件的Y底部會不會已經跑到下一個物件的Y值
                        if( inputYOffset > 0 )
                        {
                            if( ( nextHeight + ( _TempObj.height * yDir ) ) < yTotal )
                            {
                                // 位置有疊合，要再下方補
                                yTotal = nextHeight + ( _TempObj.height + VerticalInterval ) * yDir; 
                            }
                        }
                        else
                        {
                            // Y值是往下加的狀況，那就沒什麼問題了
                            yTotal = nextHeight + ( _TempObj.height + VerticalInterval ) * yDir; 
                        }
                    }
                }

                // 清除字串 , 下個序列循環找不到這個字串所以不會有這個動作
                info = info.Replace( TextBeginNode + frontString + TextEndNode , "");
                #endregion
                // The whole block was removed from info just above, so the next
                // JudgeHandleSequence finds the following block. Replace removes every identical
                // copy, so identical repeated blocks yield a single widget.
                break;
                #endregion
                
                #region HandleType.Image
                case HandleType.Image:
                #region 圖片解析處理
                frontString = GetBetweenString( info , ImageBeginNode , ImageEndNode );
                if( !frontString.Contains( SkipNode ) )
                {
                    // -1 marks "not given"; the sizing rules below treat any value of 0 or less
                    // the same way.
                    int AssignWidth = -1;
                    int AssignHeight = -1;
                    ImageType imgType = ImageType.UISprite;

                    content = frontString;


                    // 判斷用UISprite寫法 或是 UITexture寫法
                    // UISprite寫法
                    if( content.Contains( AtlasIndexValueNode ) || !content.Contains( ImageIndexValueNode ) )
                    {
                        imgType = ImageType.UISprite;
                        // Use Sprite
                        _TempSpriteObj = GetSpriteObj(position);
                        _TempObj = _TempSpriteObj;

                        // Returns 0 when the tag is absent. CheckHasClassValue is given imgIndex +
                        // 1 as the count the array has to cover.
                        int imgIndex = ParseIntParam( ref content , AtlasIndexValueNode );
                        if( CheckHasClassValue<UIAtlas>( Atlases , imgIndex + 1 ) )
                        {
                            _TempSpriteObj.atlas = Atlases[imgIndex];
                        }
                        else
                        {
                            Debug.LogError("Atlas數量不吻合需求量：" + (imgIndex + 1) );
                        }
                    }
                    // UITexture寫法
                    if( content.Contains( ImageIndexValueNode ) )
                    {
                        // If both index tags are present, this branch runs after the sprite branch
                        // and takes over imgType and _TempObj. The sprite fetched first stays in
                        // the active list until the next recycle.
                        imgType = ImageType.UITexture;
                        _TempTextureObj = GetTextureObj(position);
                        _TempObj = _TempTextureObj;

                        int imgIndex = ParseIntParam( ref content , ImageIndexValueNode );
                        if( CheckHasClassValue<Texture2D>( Images , imgIndex + 1 ) )
                        {
                            _TempTextureObj.mainTexture = Images[imgIndex];
                            _TempTextureObj.MakePixelPerfect();
                        }
                        else
                        {
                            Debug.LogError("Image數量不吻合需求量：" + (imgIndex + 1) );
                        }
                    }

                    // 圖片寬度大小
                    if( content.Contains( WidthValueNode ) )
                    {
                        int widthValue = ParseIntParam( ref content , WidthValueNode );
                        // 不可超過總寬
                        AssignWidth = widthValue > FieldWidth ? FieldWidth : widthValue;
                    }

                    // 圖片高度大小
                    if( content.Contains( HeightValueNode ) )
                    {
                        // 圖片不可以使用Overflow縮放，只可靠class中的way value欄位擴縮
                        AssignHeight = ParseIntParam( ref content , HeightValueNode );
                    }

                    // 物件深度
                    if( content.Contains( DepthValueNode ) )
                    {
                        _TempObj.depth = ParseIntParam( ref content , DepthValueNode );
                    }
                    else
                    {
                        // 使用預設深度
                        _TempObj.depth = DefaultDepth;
                    }

                    // 物件顏色
                    if( content.Contains( ColorValueNode ) )
                    {
                        _TempObj.color = ParseColorParam( ref content , ColorValueNode );
                    }
                    else
                    {
                        // 使用預設物件顏色
                        _TempObj.color = DefaultColor;
                    }

                    // 位置偏移
                    if( content.Contains( XOffsetValueNode ) )
                    {
                        position.x += ParseFloatParam( ref content , XOffsetValueNode );
                    }

                    if( content.Contains( YOffsetValueNode ) )
                    {
                        inputYOffset += ParseFloatParam( ref content , YOffsetValueNode );
                        position.y += inputYOffset;
                    }

                    // 內容物設定
                    // UISprite寫法
                    if( imgType == ImageType.UISprite )
                    {
                        // The sprite name is whatever text is left in the block after all tags are
                        // removed, including any surrounding whitespace. MakePixelPerfect then
                        // gives the widget its native size, which HWScale reads below.
                        _TempSpriteObj.spriteName = content;
                        _TempSpriteObj.MakePixelPerfect();
                    }

                    #region 圖片大小伸縮規則
                    // 計算目標尺寸(Image中提供的寬與高兩個參數，最多兩個參數只有1至2個且擴長的比例要一致)
                    // 沒有指定寬與高
                    float HWScale = (float)_TempObj.width / (float)_TempObj.height;
                    // Example with a native 2000x500 image and FieldWidth 1000: HWScale is 4, so
                    // the widget becomes 1000 wide and 250 high. An image already within
                    // FieldWidth keeps its native size.
                    if( AssignWidth <= 0 && AssignHeight <= 0 )
                    {
                        // 寬度大於設定的一行內容寬度，縮到一行規定寬度的大小
                        if( _TempObj.width > FieldWidth )
                        {
                            _TempObj.height = Mathf.RoundToInt( FieldWidth / HWScale );
                            _TempObj.width  = FieldWidth;
                        }
                    }
                    // 兩個都有指定的話
                    else if( AssignWidth > 0 && AssignHeight > 0 )
                    {
                        _TempObj.width = AssignWidth;
                        _TempObj.height = AssignHeight;
                    }
                    // 指定寬度而已?
                    else if( AssignWidth > 0 )
                    {
                        // Example: width 400 on a 2000x500 image gives height 400 / 4 = 100.
                        // AssignWidth is already capped at FieldWidth.
                        _TempObj.height = Mathf.RoundToInt( AssignWidth / HWScale );
                        _TempObj.width  = AssignWidth;
                    }
                    // 指定高度而已?
                    else if( AssignHeight > 0 )
                    {
                        // Example: height 300 on a 2000x500 image first gives width 1200. That
                        // exceeds FieldWidth 1000, so the result is shrunk to 1000x250, keeping
                        // the ratio.
                        _TempObj.height = AssignHeight;

                        _TempObj.width = Mathf.RoundToInt( AssignHeight * HWScale );

                        if( _TempObj.width > FieldWidth )
                        {
                            _TempObj.height = Mathf.RoundToInt( FieldWidth / HWScale );
                            _TempObj.width  = FieldWidth;
                        }
                    }
                    #endregion

                    // 位置設定
                    _TempObj.transform.localPosition = position;

                    // 下一個文件物件整體的偏移量 ， 有特別指定Y高度類的值為0
                    // 每次增減Y high類的值為也要記錄下來，不然下個疊合條件會判定為0就錯誤了
                    if( inputYOffset == 0 )
                    {
                        yTotal += ( _TempObj.height + VerticalInterval ) * yDir;
                    }
                    else
                    {
                        float nextHeight = yTotal + inputYOffset;
                        // 如果Y值是往上加則要檢查前一個物件的Y底部會不會已經跑到下一個物件的Y值
                        if( inputYOffset > 0 )
                        {
                            if( ( nextHeight + ( _TempObj.height * yDir ) ) < yTotal )
                            {
                                // 位置有疊合，要再下方補
                                yTotal = nextHeight + ( _TempObj.height + VerticalInterval ) * yDir; 
                            }
                        }
                        else
                        {
                            // Y值是往下加的狀況，那就沒什麼問題了
                            yTotal = nextHeight + ( _TempObj.height + VerticalInterval ) * yDir; 
                        }
                    }
                }

                // 清除字串 , 下個序列循環找不到這個字串所以不會有這個動作
                info = info.Replace( ImageBeginNode + frontString + ImageEndNode , "");
                #endregion
                break;
                #endregion
            }
            #endregion

            // The loop ends only when both begin markers are gone from info.
            handType = JudgeHandleSequence( info );
        }
    }
    #endregion

    #region Protected Method

    /// <summary>
    /// The smaller index wins, so blocks are handled in document order. The two markers differ
    /// right after their shared prefix, so they can never match at the same index.
    /// </summary>
    protected HandleType JudgeHandleSequence( string info )
    {
        int textCursorPosition = info.IndexOf( TextBeginNode );
        int imageCursorPosition = info.IndexOf( ImageBeginNode );

        if( textCursorPosition >= 0 && imageCursorPosition >= 0 )
        {

            if( textCursorPosition < imageCursorPosition )
            {
                return HandleType.Text;
            }
            else
            {
                return HandleType.Image;
            }
        }
        else if( textCursorPosition >= 0 )
        {
            return HandleType.Text;
        }
        else if( imageCursorPosition >= 0 )
        {
            return HandleType.Image;
        }

        return HandleType.None;
    }

    /// <summary>
    /// Accepts "r,g,b" with alpha 255, or "r,g,b,a". Any other part count leaves white but still
    /// removes the tag. When the tag is absent, info is unchanged and white is returned.
    /// </summary>
    protected Color32 ParseColorParam( ref string info , string valueNode)
    {
        Color32 TempColor = Color.white;

        if( info.Contains(valueNode) )
        {
            string paramsString = GetBetweenString( info , valueNode , EndValueNode);
            string[] colorInfo = paramsString.Split(',');
            if( colorInfo.Length == 3 )
            {
                TempColor = new Color32( ParseStringToByte( colorInfo[0]) , ParseStringToByte( colorInfo[1]) , ParseStringToByte( colorInfo[2]) , 255 );
            }
            else if( colorInfo.Length == 4 )
            {
                TempColor = new Color32( ParseStringToByte( colorInfo[0]) , ParseStringToByte( colorInfo[1]) , ParseStringToByte( colorInfo[2]) , ParseStringToByte( colorInfo[3]) );
            }
                
            // Replace removes every identical copy of this tag and value from the block, not only
            // the first.
            info = info.Replace( valueNode + paramsString + EndValueNode , "");
        }

        return TempColor;
    }

    /// <summary>
    /// Returns 0 and leaves info unchanged when the tag is absent. Callers check Contains first
    /// whenever 0 must not override a default.
    /// </summary>
    protected int ParseIntParam( ref string info , string valueNode )
    {
        int valueI = 0;

        if( info.Contains(valueNode) )
        {
            string paramsString = GetBetweenString( info , valueNode , EndValueNode);
            valueI = ParseStringToInt( paramsString );

            info = info.Replace( valueNode + paramsString + EndValueNode , "");
        }

        return valueI;
    }

    protected float ParseFloatParam( ref string info , string valueNode )
    {
        float valueI = 0;

        if( info.Contains(valueNode) )
        {
            string paramsString = GetBetweenString( info , valueNode , EndValueNode);
            valueI = ParseStringToFloat( paramsString );

            info = info.Replace( valueNode + paramsString + EndValueNode , "");
        }

        return valueI;
    }

    /// <summary>
    /// Returns an empty string when the tag is absent; the align and effect callers then fall
    /// through to their defaults.
    /// </summary>
    protected string ParseStringParam( ref string info , string valueNode )
    {
        string value = "";

        if( info.Contains(valueNode) )
        {
            value = GetBetweenString( info , valueNode , EndValueNode);

            info = info.Replace( valueNode + value + EndValueNode , "");
        }

        return value;
    }
    #endregion

    #region Text Pool Method
    /// <summary>
    /// When the pool is empty, one label is generated under PoolParent and recycled into the pool,
    /// so index 0 always exists. The label gets a Top pivot, which makes its position its top edge.
    /// SetTransform is then given ActiveParent and the requested position.
    /// </summary>
    protected UILabel GetTextObj( Vector3 yPos )
    {
        UILabel TextObj = null;

        if( TextPoolObjs.Count == 0 )
        {
            // 如果池內已無物件則立刻補充一個
            RecycleTextObj( this.GenerateObject<UILabel>( TextTemplate , PoolParent ) );

        }

        TextObj = TextPoolObjs[0];
        TextActiveObjs.Add(TextObj);
        TextObj.pivot = UIWidget.Pivot.Top;
        SetTransform( TextObj.transform , ActiveParent ,yPos , Vector3.zero , Vector3.one , true );
        TextPoolObjs.RemoveAt(0);

        return TextObj;
    }

    /// <summary>
    /// Removal from the active list is guarded, but the pool list is appended unconditionally, so
    /// each object should be recycled only once per use.
    /// </summary>
    protected void RecycleTextObj( UILabel targetObj )
    {
        if( TextActiveObjs.Contains(targetObj) )
        {
            TextActiveObjs.Remove(targetObj);
        }
        TextPoolObjs.Add(targetObj);

        targetObj.transform.parent = PoolParent;
    }

    protected void RecycleAllTextObjs()
    {
        // The count is fixed before the loop and index 0 is always taken, because each recycle
        // shortens the active list by one.
        for( int i = 0 , max = TextActiveObjs.Count ; i < max ; i++ )
        {
            RecycleTextObj(TextActiveObjs[0]);
        }
    }

    protected void ClearTextPool( )
    {
        // Entries already destroyed compare equal to null under Unity's overloaded ==, so they are
        // only dropped from the list.
        for( int i = 0 , max = TextPoolObjs.Count ; i < max ; i++ )
        {
            if( TextPoolObjs[0] != null )
            {
                DestroyImmediate(TextPoolObjs[0]);
            }

            TextPoolObjs.RemoveAt(0);
        }
    }
    #endregion

    #region Sprite Pool Method
    /// <summary>
    /// Same pool flow as GetTextObj, using SpriteTemplate and the sprite lists.
    /// </summary>
    protected UISprite GetSpriteObj( Vector3 yPos )
    {
        UISprite SpriteObj = null;

        if( SpritePoolObjs.Count == 0 )
        {
            // 如果池內已無物件則立刻補充一個
            RecycleSpriteObj( this.GenerateObject<UISprite>( SpriteTemplate , PoolParent ) );

        }

        SpriteObj = SpritePoolObjs[0];
        SpriteActiveObjs.Add(SpriteObj);
        SpriteObj.pivot = UIWidget.Pivot.Top;
        SetTransform( SpriteObj.transform , ActiveParent ,yPos , Vector3.zero , Vector3.one , true );
        SpritePoolObjs.RemoveAt(0);

        return SpriteObj;
    }
    
    protected void RecycleSpriteObj( UISprite targetObj )
    {
        if( SpriteActiveObjs.Contains(targetObj) )
        {
            SpriteActiveObjs.Remove(targetObj);
        }
        SpritePoolObjs.Add(targetObj);

        targetObj.transform.parent = PoolParent;
    }
    
    protected void RecycleAllSpriteObjs()
    {
        for( int i = 0 , max = SpriteActiveObjs.Count ; i < max ; i++ )
        {
            RecycleSpriteObj(SpriteActiveObjs[0]);
        }
    }
    
    protected void ClearSpritePool( )
    {
        for( int i = 0 , max = SpritePoolObjs.Count ; i < max ; i++ )
        {
            if( SpritePoolObjs[0] != null )
            {
                DestroyImmediate(SpritePoolObjs[0]);
            }
            
            SpritePoolObjs.RemoveAt(0);
        }
    }
    #endregion

    #region Texture Pool Method
    /// <summary>
    /// Same pool flow as GetTextObj, using TextureTemplate and the texture lists.
    /// </summary>
    protected UITexture GetTextureObj( Vector3 yPos )
    {
        UITexture TextureObj = null;

        if( TexturePoolObjs.Count == 0 )
        {
            // 如果池內已無物件則立刻補充一個
            RecycleTextureObj( this.GenerateObject<UITexture>( TextureTemplate , PoolParent ) );

        }

        TextureObj = TexturePoolObjs[0];
        TextureActiveObjs.Add(TextureObj);
        TextureObj.pivot = UIWidget.Pivot.Top;
        SetTransform( TextureObj.transform , ActiveParent ,yPos , Vector3.zero , Vector3.one , true );
        TexturePoolObjs.RemoveAt(0);

        return TextureObj;
    }
    
    protected void RecycleTextureObj( UITexture targetObj )
    {
        if( TextureActiveObjs.Contains(targetObj) )
        {
            TextureActiveObjs.Remove(targetObj);
        }
        TexturePoolObjs.Add(targetObj);

        targetObj.transform.parent = PoolParent;
    }
    
    protected void RecycleAllTextureObjs()
    {
        for( int i = 0 , max = TextureActiveObjs.Count ; i < max ; i++ )
        {
            RecycleTextureObj(TextureActiveObjs[0]);
        }
    }
    
    protected void ClearTexturePool( )
    {
        for( int i = 0 , max = TexturePoolObjs.Count ; i < max ; i++ )
        {
            if( TexturePoolObjs[0] != null )
            {
                DestroyImmediate(TexturePoolObjs[0]);
            }
            
            TexturePoolObjs.RemoveAt(0);
        }
    }
    #endregion

    /// <summary>
    /// None is what JudgeHandleSequence returns when no block remains, and it ends the ParseText
    /// loop.
    /// </summary>
    protected enum HandleType
    {
        None = -1,
        Text = 0,
        Image = 1,
    }

    protected enum ImageType
    {
        UISprite = 0,
        UITexture = 1,
    }
}


/// <summary>
/// Each element of sprite_Numbers shows one decimal digit, with element 0 holding the least
/// significant digit. Sprite names are SpriteFrontWord followed by the digit.
/// </summary>
public class SpriteNumberUICtrller : MonoBehaviour 
{
    // ==========================================================================
    // 元件
    // ==========================================================================
    public UISprite[] sprite_Numbers;
    /// ==========================================================================
    // 相關屬性
    /// ==========================================================================
    public bool HideFrontZero = true;
    public string SpriteFrontWord = "Number_";
    public int currentDisplayNumber;
    /// ==========================================================================
    // 方法集
    /// ==========================================================================
    public void method_Display( bool bValue )
    {
        // Toggles only the renderers' enabled flags; the sprite names stay as they are.
        for( int i = 0; i < sprite_Numbers.Length; i++ )
        {
            sprite_Numbers[i].enabled = bValue;
        }
    }

    public void method_SetNumber( int DisplayNumber )
    {
        // 傳入負值代表要直接關掉
        if( DisplayNumber < 0 )
        {
            // A negative number hides every digit and stores 0 as the current value.
            currentDisplayNumber = 0;
            method_Display( false );
            return ;
        }

        currentDisplayNumber = DisplayNumber;
        // The digit count drives the hiding below. For 0 it is 1, so a single "0" is shown.
        int NumberCount = DisplayNumber.ToString().Length;
        // Only a warning is logged. The loop fills just sprite_Numbers.Length slots, so 12345 on
        // three sprites shows 345.
        if( NumberCount > sprite_Numbers.Length )
        {
            Debug.LogWarning( "<<警告>>超過可顯示數字範圍" );
        }

        char[] charArray = DisplayNumber.ToString().ToCharArray();
        for ( int i = 0 , max = sprite_Numbers.Length , charArrayCount = charArray.Length ;
              i < max ;
              i++ )
        {
            // Every slot starts as digit 0, and then gets a real digit if the number is long
            // enough. Example: 305 on five sprites gives slots 0 to 4 = 5, 0, 3, 0, 0.
            sprite_Numbers[i].spriteName = SpriteFrontWord + "0";
            if( charArrayCount - i > 0 )
            {
                sprite_Numbers[i].spriteName = SpriteFrontWord + charArray[ ( charArrayCount - i - 1 ) ].ToString();
            }
        }

        method_SetNumberCount( NumberCount );
    }

    void method_SetNumberCount( int NumberCount )
    {
        for( int i = 0 ; i < sprite_Numbers.Length ; i++ )
        {
            sprite_Numbers[ i ].enabled = true;

            // With HideFrontZero, slots at or past the digit count are disabled, so 305 keeps
            // three slots visible. When the number has more digits than there are sprites, nothing
            // is hidden.
            if( ( i + 1 ) > NumberCount && HideFrontZero )
            {
                sprite_Numbers[ i ].enabled = false;
            }
        }
    }
}
