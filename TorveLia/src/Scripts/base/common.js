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
