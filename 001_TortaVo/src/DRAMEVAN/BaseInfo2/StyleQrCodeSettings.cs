/*
 * Holds a QR code style's title settings (text, position, font, colours, underline, alignment)
 * plus an AltContentInfo array, with no logic of its own.
 */
using System;
using System.Drawing;
using TortaVo.Common.Domain;

namespace TortaVo.DRAMEVAN.BaseInfo2
{
    [Serializable()]
    public class StyleQrCodeSettings
    {
        public string Title
        { get; set; }

        public float TitleX
        { get; set; }

        public float TitleY
        { get; set; }

        public float TitleFontSize
        { get; set; }

        public string TitleFont
        { get; set; }

        public Color TitleBackground
        { get; set; }

        public Color TitleForeground
        { get; set; }

        public bool TitleUnderline
        { get; set; }

        /// <summary>
        /// Alignment is kept as free text, and nothing here limits its values.
        /// </summary>
        public string TitleAlign
        { get; set; }

        public AltContentInfo[] AltContentInfos { set; get; }
	
    }
}
