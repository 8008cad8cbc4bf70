using System.Windows;

namespace DevExpress.Xpf.Printing.Themes {
	/// <summary>
	/// Keys for dialog editors, spacing and watermark resources. Values are implicit by position,
	/// so new keys belong at the end to keep existing values unchanged.
	/// </summary>
	public enum PrintingThemeKeys {
		ComboBoxEditPDFDialog,
		PasswordBoxEditPDFDialog,
		clientAreaMargin, // Resource for the client area's margin
		controlHorizontalSpacing, // Resource for horizontal spacings between controls
		controlVerticalSpacing, // Resource for vertical spacings between controls
		groupVerticalSpacing, // Resource for vertical spacings between control groups
		WatermarkCheckEditMargin, // Resource for the watermark checkEdit controls' margin
		WatermarkTextBlockMargin, // Resource for the watermark TextBlock controls' margin
		WatermarkEditorMargin, // Resource for the watermark MemoControl controls' margin
		WatermarkPreviewWidth, // Resource for the watermark preview control's width
	}
}
