// Admin lists: the "select all" box (onclick="CheckAll(this)") sets every check box of its form to its own state.
function CheckAll(box) {
	var inputs = box.form.getElementsByTagName('input');
	for (var i = 0; i < inputs.length; i++) {
		if (inputs[i].type == 'checkbox') inputs[i].checked = box.checked;
	}
}
