// Opens a dialog page (the Utility pages) in a window of the given size.
// It returns nothing, as it is called from javascript: links.
function ShowDialog(url, width, height) {
	window.open(url, '_blank', 'width=' + width + ',height=' + height + ',resizable=yes,scrollbars=yes');
}
