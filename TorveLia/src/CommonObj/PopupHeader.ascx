<%@ Control Language="C#" Inherits="TorveLia.CommonObj.PopupHeader" %>
<div class="popupHeader">
    <asp:Label ID="lblTitle" runat="server" />
    <button id="btnCloseWindow" runat="server" type="button" title="Close">X</button>
</div>
