// The popups the master and the pages open: openPopup (the Help and About links, attachments) and
// closeWindow (a popup panel's close button, PopupHeader.ascx, which names the popup's extender).
function openPopup(url) { window.open(url, "_blank", "width=800,height=600,scrollbars=yes,resizable=yes"); }
function closeWindow(id) { var el = document.getElementById(id) || document.querySelector('[data-extender="' + id + '"]'); if (el) el.style.display = "none"; }
