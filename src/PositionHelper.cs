using System;
using UnityEngine;

public class PositionHelper {

    public PositionHelper(){
    }

    /// <summary>
    /// Funzione che preleva il punto centrale dello schermo
    /// </summary>

    public static Vector2 GetCenterPointOfScreen() {
        // Integer halving comes first: an even width gives exactly 0.5, while 1001 gives 500/1001,
        // about 0.4995.
        Vector2 screenMidPoint = new Vector2(1f * (Screen.width / 2) / Screen.width, 1f * (Screen.height / 2) / Screen.height);
        return screenMidPoint;
    }

    public static float WidthHeightX {
        get {
			// The logged ratio uses integer division, so 1920x1080 logs 1 while the return value
			// is about 1.778.
			Debug.Log("w "+Screen.width+"h "+Screen.height+" = "+Screen.width/Screen.height);
            return float.Parse (Screen.width.ToString ()) / float.Parse (Screen.height.ToString ());
        }
    }

    /// <summary>
    /// Metodo che setta la posizione
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="paddingX"></param>
    /// <param name="paddingY"></param>
    /// <param name="position"></param>
    /// <param name="columns"></param>
    public static Vector2 SetPosition(Int32 width, Int32 height,Int32 paddingX,Int32 paddingY,Int32 position, Int32 columns){

        // Starts at the horizontal centre and one row, height plus padding, below the top, in
        // screen fractions.
        return PositionHelper.SetPosition(width,height,paddingX,paddingY,position,columns, new Vector2(PositionHelper.GetCenterPointOfScreen().x,1-base1ConversionY(height + paddingY)));
    }

    /// <summary>
    /// Metodo che setta la posizione in funzione di una posizione di partenza
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="paddingX"></param>
    /// <param name="paddingY"></param>
    /// <param name="position"></param>
    /// <param name="columns"></param>
    /// <param name="startPosition"></param>
    public static Vector2 SetPosition(Int32 width, Int32 height, Int32 paddingX, Int32 paddingY, Int32 position, Int32 columns, Vector2 startPosition){

        // Rows step downward by subtracting; columns step sideways from the centred start.
        Vector2 address = new Vector2(startPosition.x + getXOffsetForPosition(position, columns) * base1ConversionX(width + paddingX), startPosition.y - getYOffsetForPosition(position, columns) * base1ConversionY(height + paddingY));
        return address;
    }

    /// <summary>
    /// Funzione che converte in posizione scalare
    /// </summary>
    /// <param name="_dataToConvert"></param>
    public static float base1ConversionX(Int32 _dataToConvert)
    {
        // Pixels to a fraction of screen width: 192 pixels on a 1920 wide screen gives 0.1.
        return (1f * _dataToConvert / Screen.width);
    }


    public static float base1ConversionX(float _dataToConvert)
    {
        return (1f * _dataToConvert / Screen.width);
    }




    /// <summary>
    /// Funzione che converte in posizione scalare
    /// </summary>
    /// <param name="_dataToConvert"></param>
    public static float base1ConversionY(float _dataToConvert)
    {
        return (1f * _dataToConvert / Screen.height);
    }


    /// <summary>
    /// Funzione che converte in posizione scalare
    /// </summary>
    /// <param name="_dataToConvert"></param>
    public static float base1ConversionY(Int32 _dataToConvert)
    {
        return (1f * _dataToConvert / Screen.height);
    }

    /// <summary>
    /// Funzione che determina l'offset della posizione Y
    /// </summary>
    /// <param name="position"></param>
    /// <param name="columns"></param>
    public static float getYOffsetForPosition(Int32 position, Int32 columns) {
        // position is 1-based; with 3 columns positions 1-3 give row 0 and 4-6 give row 1. Zero
        // columns throws DivideByZeroException.
        Int32 y = (position - 1) / columns + 1;
        float offsetY = y - 1;
        return offsetY;
    }

    /// <summary>
    /// Funzione che determina l'offset della posizione X
    /// </summary>
    /// <param name="position"></param>
    /// <param name="columns"></param>
    public static float getXOffsetForPosition(Int32 position, Int32 columns) {
        // x is the 1-based column, so a multiple of columns maps to the last column rather than 0.
        Int32 x = position % columns == 0 ? columns : position % columns;
        // Offsets are centred on 0: 3 columns give -1, 0, 1 and 4 columns give -1.5, -0.5, 0.5,
        // 1.5.
        float offsetX = x - columns / 2;
        if (columns % 2 > 0)
            offsetX--;
        else if (x > columns / 2)
            offsetX -= 0.5f;
        else if (x <= columns / 2) {
            offsetX--;
            offsetX += 0.5f;
        }
        return offsetX;
    }

    /// <summary>
    /// Funzione che determina l'offeset di un oggetto
    /// </summary>
    /// <param name="_height"></param>
    /// <param name="_width"></param>
    public static Vector2 OffSetObject(float _height,float _width){
        // Half the object size in screen fractions, x positive and y negative.
        Vector2 objOffset = new Vector2(1f * _width / 2 / Screen.width,-1f * _height / 2 / Screen.height);
         return objOffset;
    }

}
