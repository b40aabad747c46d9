// Stand-in for the client's page bridge, which in the hub's client hands the page's messages to
// the hub: this one records each message in window.pageBridge.sent and shows it on the page.
window.pageBridge = {
    sent: [],
    sendMessage: function (messageType, text) {
        this.sent.push({ messageType: messageType, text: text });
        var log = document.getElementById('page-bridge-log');
        if (!log) {
            log = document.createElement('pre');
            log.id = 'page-bridge-log';
            document.body.appendChild(log);
        }
        log.textContent += 'sent, type ' + messageType + ': ' + text + '\n';
    }
};
