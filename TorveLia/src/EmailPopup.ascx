<%@ Control Language="C#" Inherits="TorveLia.EmailPopup" %>
<%@ Register TagPrefix="uc" TagName="PopupHeader" Src="~/CommonObj/PopupHeader.ascx" %>
<asp:Button ID="btnShowEmailPopup" runat="server" Text="E-mail" CausesValidation="false" style="display:none" />
<asp:Panel ID="pnlEmails" runat="server" CssClass="popup">
    <asp:Panel ID="pnlEmailTitlebar" runat="server"><uc:PopupHeader ID="mpeEmailHeader" runat="server" /></asp:Panel>
    <asp:Panel ID="pnlConfigured" runat="server">
        <p>To: <asp:TextBox ID="txtToAddress" runat="server" Columns="60" /></p>
        <p>Cc: <asp:TextBox ID="txtCcAddress" runat="server" Columns="60" /></p>
        <p>Bcc: <asp:TextBox ID="txtBccAddress" runat="server" Columns="60" /></p>
        <p>Subject: <asp:TextBox ID="txtSubject" runat="server" Columns="60" /></p>
        <p><asp:TextBox ID="txtBody" runat="server" TextMode="MultiLine" Rows="8" Columns="70" /></p>
        <input type="hidden" id="hfEmailId" runat="server" />
        <iframe id="ifrEmailAttachments" src="about:blank" style="width:100%;height:70px;border:0"></iframe>
        <asp:Button ID="btnSendEmail" runat="server" Text="Send" CausesValidation="false" OnClientClick="emailPopupSend(); return false;" />
        <button type="button" onclick="closeWindow('<%= pnlEmails.ClientID %>');">Cancel</button>
    </asp:Panel>
    <asp:Panel ID="pnlNotConfigured" runat="server">
        <p>E-mail is not configured. Copy these addresses into your own mail program:</p>
        <asp:TextBox ID="txtEmails" runat="server" TextMode="MultiLine" Rows="4" Columns="70" />
    </asp:Panel>
    <asp:Panel ID="pnlNoEmails" runat="server" style="display:none"><asp:Label ID="lblNoEmails" runat="server" Text="These persons have no e-mail address:" /></asp:Panel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpxEmail" runat="server" TargetControlID="btnShowEmailPopup" PopupControlID="pnlEmails" />
<script type="text/javascript">
    // Fills the popup from the host page's page method: SetupSingleEmail (the persons in To) or SetupEmail
    // (an address in To, the persons in Bcc). Send calls its SendEmail.
    function emailPopupShow(personIds, heading, subject, body) {
        PageMethods.SetupSingleEmail(personIds, heading, subject, body, emailPopupFill);
    }
    function emailPopupShowBcc(toAddress, bccPersonIds, heading, subject, body) {
        PageMethods.SetupEmail(toAddress, bccPersonIds, heading, subject, body, function (json) {
            if (json.indexOf('false: ') == 0) IQSUtility.toastNotficationError('You do not have permission to send email.'); else emailPopupFill(json);
        });
    }
    function emailPopupFill(json) {
        var e = JSON.parse(json), to = [], bcc = [], none = [];
        function add(list, persons) { for (var i = 0; persons && i < persons.length; i++) { if (persons[i].EmailAddress) list.push(persons[i].EmailAddress); else if (persons[i].PersonName) none.push(persons[i].PersonName); } }
        // Only one of the configured and not-configured panels is rendered.
        function set(id, value) { var el = document.getElementById(id); if (el) el.value = value; }
        add(to, e.Persons); add(bcc, e.BccPersons);
        set('<%= txtToAddress.ClientID %>', to.join('; '));
        set('<%= txtBccAddress.ClientID %>', bcc.join('; '));
        set('<%= txtEmails.ClientID %>', to.concat(bcc).join('; '));
        set('<%= txtSubject.ClientID %>', e.Subject || '');
        set('<%= txtBody.ClientID %>', e.Body || '');
        set('<%= hfEmailId.ClientID %>', e.EmailID);
        if (e.Heading) document.getElementById('<%= mpeEmailHeader.lblTitleID %>').textContent = e.Heading;
        document.getElementById('<%= lblNoEmails.ClientID %>').textContent = 'These persons have no e-mail address: ' + none.join(', ');
        document.getElementById('<%= pnlNoEmails.ClientID %>').style.display = none.length ? '' : 'none';
        var frame = document.getElementById('ifrEmailAttachments');
        if (frame) frame.src = '<%= ResolveUrl("~/EmailAttachments.aspx") %>?EmailID=' + e.EmailID;
        document.getElementById('<%= pnlEmails.ClientID %>').style.display = '';
    }
    function emailPopupSend() {
        function v(id) { return document.getElementById(id).value; }
        PageMethods.SendEmail(v('<%= txtToAddress.ClientID %>'), v('<%= txtCcAddress.ClientID %>'), v('<%= txtBccAddress.ClientID %>'),
            v('<%= txtSubject.ClientID %>'), v('<%= txtBody.ClientID %>'), v('<%= hfEmailId.ClientID %>'),
            function () { document.getElementById('<%= pnlEmails.ClientID %>').style.display = 'none'; IQSUtility.toastNotficationSuccess('The e-mail was sent.'); },
            function (err) { IQSUtility.toastNotficationError(err.get_message()); });
    }
</script>
