// Pop-up submenus of the navigation bar (Controls/NavigateList): the control writes
// linkset[Menuid][n] = "<div class='menuitems'>...</div>" into a script after the
// <div id="popmenu"> and sets jsdone once every entry is written.
var linkset = [];
var jsdone = false;
var hidemenutimer;

function showmenu(e, id) {
	var menu = document.getElementById('popmenu');
	if (!jsdone || !menu || !linkset[id]) return;
	clearhidemenu();
	if (menu.parentNode != document.body) document.body.appendChild(menu);
	menu.innerHTML = linkset[id].join('');
	var rect = (e.currentTarget || e.srcElement).getBoundingClientRect();
	menu.style.left = (rect.left + window.pageXOffset) + 'px';
	menu.style.top = (rect.bottom + window.pageYOffset) + 'px';
	menu.style.visibility = 'visible';
}
function hidemenu() {
	var menu = document.getElementById('popmenu');
	if (menu) menu.style.visibility = 'hidden';
}
function delayhidemenu() {
	clearhidemenu();
	hidemenutimer = setTimeout(hidemenu, 500);
}
function clearhidemenu() {
	clearTimeout(hidemenutimer);
}
function highlightmenu(e, state) {
	var item = e.target || e.srcElement;
	while (item && item.className != 'menuitems') item = item.parentNode;
	if (item) item.style.backgroundColor = state == 'on' ? '#e8eef6' : '';
}
function dynamichide(e) {
	var to = e.relatedTarget || e.toElement;
	if (!document.getElementById('popmenu').contains(to)) delayhidemenu();
}
