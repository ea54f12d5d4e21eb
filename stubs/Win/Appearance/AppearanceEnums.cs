// Stand-in for the outside base library: appearance enums and property flags. Written from src/'s calls only.
using System;

namespace Infragistics.Win
{
	/// <summary>
	/// The appearance properties, as flags: which to resolve, which are set.
	/// </summary>
	[Flags]
	public enum AppearancePropFlags
	{
		/// <summary>
		/// No property.
		/// </summary>
		Empty = 0,
		/// <summary>
		/// BackColor.
		/// </summary>
		BackColor = 0x1,
		/// <summary>
		/// BackColor2 (second gradient colour).
		/// </summary>
		BackColor2 = 0x2,
		/// <summary>
		/// BackGradientStyle.
		/// </summary>
		BackGradientStyle = 0x4,
		/// <summary>
		/// BackGradientAlignment.
		/// </summary>
		BackGradientAlignment = 0x8,
		/// <summary>
		/// BackHatchStyle.
		/// </summary>
		BackHatchStyle = 0x10,
		/// <summary>
		/// BorderColor.
		/// </summary>
		BorderColor = 0x20,
		/// <summary>
		/// BorderColor3DBase (base colour of 3D borders).
		/// </summary>
		BorderColor3DBase = 0x40,
		/// <summary>
		/// ForeColor.
		/// </summary>
		ForeColor = 0x80,
		/// <summary>
		/// ForeColorDisabled.
		/// </summary>
		ForeColorDisabled = 0x100,
		/// <summary>
		/// Image.
		/// </summary>
		Image = 0x200,
		/// <summary>
		/// ImageBackground.
		/// </summary>
		ImageBackground = 0x400,
		/// <summary>
		/// ImageHAlign.
		/// </summary>
		ImageHAlign = 0x800,
		/// <summary>
		/// ImageVAlign.
		/// </summary>
		ImageVAlign = 0x1000,
		/// <summary>
		/// TextHAlign.
		/// </summary>
		TextHAlign = 0x2000,
		/// <summary>
		/// TextVAlign.
		/// </summary>
		TextVAlign = 0x4000,
		/// <summary>
		/// Font bold.
		/// </summary>
		FontBold = 0x8000,
		/// <summary>
		/// Font italic.
		/// </summary>
		FontItalic = 0x10000,
		/// <summary>
		/// Font name.
		/// </summary>
		FontName = 0x20000,
		/// <summary>
		/// Font size.
		/// </summary>
		FontSize = 0x40000,
		/// <summary>
		/// Font strikeout.
		/// </summary>
		FontStrikeout = 0x80000,
		/// <summary>
		/// Font underline.
		/// </summary>
		FontUnderline = 0x100000,
		/// <summary>
		/// All font properties.
		/// </summary>
		FontData = FontBold | FontItalic | FontName | FontSize | FontStrikeout | FontUnderline,
		/// <summary>
		/// Every property used for drawing.
		/// </summary>
		AllRenderingProps = 0x1FFFFF
	}

	/// <summary>
	/// A boolean that can defer to a default.
	/// </summary>
	public enum DefaultableBoolean
	{
		/// <summary>
		/// Use the default.
		/// </summary>
		Default,
		/// <summary>
		/// True.
		/// </summary>
		True,
		/// <summary>
		/// False.
		/// </summary>
		False
	}

	/// <summary>
	/// Horizontal alignment.
	/// </summary>
	public enum HAlign
	{
		/// <summary>
		/// Left.
		/// </summary>
		Left,
		/// <summary>
		/// Centre.
		/// </summary>
		Center,
		/// <summary>
		/// Right.
		/// </summary>
		Right
	}

	/// <summary>
	/// Vertical alignment.
	/// </summary>
	public enum VAlign
	{
		/// <summary>
		/// Top.
		/// </summary>
		Top,
		/// <summary>
		/// Middle.
		/// </summary>
		Middle,
		/// <summary>
		/// Bottom.
		/// </summary>
		Bottom
	}

	/// <summary>
	/// Direction of a background gradient.
	/// </summary>
	public enum GradientStyle
	{
		/// <summary>
		/// No gradient (solid BackColor).
		/// </summary>
		None,
		/// <summary>
		/// BackColor on the left to BackColor2 on the right.
		/// </summary>
		Horizontal,
		/// <summary>
		/// BackColor at the top to BackColor2 at the bottom.
		/// </summary>
		Vertical
	}

	/// <summary>
	/// The rectangle a gradient spans.
	/// </summary>
	public enum GradientAlignment
	{
		/// <summary>
		/// The element's rectangle.
		/// </summary>
		Element,
		/// <summary>
		/// The control's client area.
		/// </summary>
		Client,
		/// <summary>
		/// The form's client area.
		/// </summary>
		Form
	}

	/// <summary>
	/// Hatch pattern drawn over the background.
	/// </summary>
	public enum BackHatchStyle
	{
		/// <summary>
		/// No hatch.
		/// </summary>
		None,
		/// <summary>
		/// 50 percent hatch in BackColor2 over BackColor.
		/// </summary>
		Percent50
	}
}
