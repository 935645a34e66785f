// Plays the media that articles hold as Flash/Wmv/Wma/Rm/Ra(url[,width,height]) calls (TextConvert.InputText).
function MediaEmbed(url, type, width, height) {
	document.write('<embed src="' + url + '" type="' + type + '" width="' + width + '" height="' + height + '" autostart="false"></embed>');
}
function Flash(url, width, height) {
	MediaEmbed(url, 'application/x-shockwave-flash', width, height);
}
function Wmv(url, width, height) {
	MediaEmbed(url, 'video/x-ms-wmv', width, height);
}
function Wma(url) {
	MediaEmbed(url, 'audio/x-ms-wma', 300, 45);
}
function Rm(url, width, height) {
	MediaEmbed(url, 'audio/x-pn-realaudio-plugin', width, height);
}
function Ra(url) {
	MediaEmbed(url, 'audio/x-pn-realaudio-plugin', 300, 45);
}
