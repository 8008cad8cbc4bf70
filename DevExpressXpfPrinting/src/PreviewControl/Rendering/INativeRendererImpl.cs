/*
 * Declares a disposable contract for drawing rendered content onto a GDI+ Graphics.
 */
using System;
using System.Drawing;

namespace DevExpress.Xpf.Printing.PreviewControl.Rendering {
	public interface INativeRendererImpl : IDisposable {
		bool RenderToGraphics(Graphics graphics, RenderedContent renderedContent, double zoomFactor, double scaleX,
			double angle);
	}
}
