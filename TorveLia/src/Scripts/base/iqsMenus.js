// The site's menus: the master builds them from the menu rows (repeatMenu), site.css opens them on hover and
// megamenu.js holds jkmegamenu, which the master calls. The code and the markup call nothing else of the menus.
