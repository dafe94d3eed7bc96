// The page helpers the server-side code calls from its script blocks.
var IQSUtility = {
    alert: function (msg) { window.alert(msg); },
    toastNotficationSuccess: function (msg) { IQSUtility.toast(msg, "toastSuccess"); },
    toastNotficationError: function (msg) { IQSUtility.toast(msg, "toastError"); },
    toast: function (msg, css) {
        var div = document.createElement("div");
        div.className = "toast " + css; div.textContent = msg;
        document.body.appendChild(div);
        setTimeout(function () { div.parentNode.removeChild(div); }, 5000);
    }
};
function openPopup(url) { window.open(url, "_blank", "width=800,height=600,scrollbars=yes,resizable=yes"); }
function closeWindow(id) { var el = document.getElementById(id); if (el) el.style.display = "none"; }
// The mega menus open on hover through site.css.
var jkmegamenu = { definemenu: function () { } };
