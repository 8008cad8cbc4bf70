/*
 * Names two texture kinds: page content and page thumbnail.
 */
namespace DevExpress.Xpf.Printing.PreviewControl.Rendering.Native {
	public enum TextureType {
		Content,
		Thumbnail
	}   
}
