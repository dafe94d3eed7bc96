// The mega menus: the master calls jkmegamenu.definemenu for each menu heading; they open on hover through site.css.
var jkmegamenu = { definemenu: function () { } };
