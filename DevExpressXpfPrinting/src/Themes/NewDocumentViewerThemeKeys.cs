/*
 * Enumerates the theme resource keys for the document viewer's templates, styles, editor settings
 * and selection color.
 */
using System.Windows;

namespace DevExpress.Xpf.Printing.Themes {
	/// <summary>
	/// Members get implicit values from zero in declaration order, so inserting or reordering
	/// entries shifts the numeric value of every later key.
	/// </summary>
	public enum NewDocumentViewerThemeKeys {
		Template,
		DocumentPresenterTemplate,
		PageControlItemTemplate,
		PageSelectorTemplate,
		ScrollViewerTemplate, 
		PaginationTemplate,
		EmptyDocumentTemplate,
		BarsTemplate,
		RibbonTemplate,
		RibbonStyle,
		PresenterTemplate,
		ParametersPanelLayoutTemplate,
		DocumentMapLayoutTemplate,
		SelectionCanvasTemplate, 
		SelectionCanvasContentTemplate,
		/// <summary>
		/// This key names a color rather than a template or style.
		/// </summary>
		HighlightSelectionColor,
		BarCheckItemStyle,
		PreviewEditItemStyle,
		BarZoomModeItemStyle,
		PageNumberItemStyle,
		ProgressItemStyle,
		ProgressEditSettings,
		MarqueeProgressEditSettings,
		ExportItemStyle,
		ExportPopupMenuItemTemplate,
		SendPopupMenuItemTemplate,
		ExportOptionsDialogStyle,
		ExportOptionsDialogTemplate,
		SendOptionsDialogTemplate,
		DataPagerTemplate,
		PrintDialogTemplate,
		ScaleDialogTemplate,
		DocumentMapTemplate,
		ThumbnailsTemplate,
		ThumbnailsPresenterTemplate,
		PrintStatusDialogTemplate
	}
}
