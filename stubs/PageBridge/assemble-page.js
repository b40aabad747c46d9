// Writes the client page to standard output, put together as the module's ReadHtmlContentAsync
// does, with the page-bridge stand-in beside it, so that the page can be opened in a browser.
// Run from the repository's top folder after npm ci: node stubs/PageBridge/assemble-page.js > page.html
'use strict';
const fs = require('fs');
const path = require('path');

const top = path.join(__dirname, '..', '..');
const read = (...parts) => fs.readFileSync(path.join(top, ...parts), 'utf8');
const source = ['src', 'ClientUI', 'Source'];

const page = read(...source, 'HtmlContent.html')
    .split('{sitecss}').join(read(...source, 'css', 'site.css'))
    .split('{QuadeRiaControlJS}').join(read(...source, 'js', 'QuadeRiaControl.min.js'))
    .split('{JqueryJS}').join(read('node_modules', 'jquery', 'dist', 'jquery.min.js'));
const bridge = '<script type="text/javascript">' + read('stubs', 'PageBridge', 'page-bridge.js') + '</script>';

process.stdout.write(page.replace('</head>', bridge + '\n</head>'));
