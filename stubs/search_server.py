#!/usr/bin/env python3
"""Stand-in for the web search engine that WordDown asks (www.baidu.com: its result pages and its
link redirects). There is no network here. It runs as an HTTP proxy on 127.0.0.1:PORT, reached by
the program through the http_proxy environment variable, and searches the files of FOLDER:

  GET http://www.baidu.com/s?wd=KEYWORD FileType:EXT&pn=OFFSET&rn=COUNT
      the files with that extension whose name or text holds the keyword, as result blocks in the
      markup that FormMain.GetDocList reads, and a next-page link while more remain
  GET http://www.baidu.com/link?url=TOKEN
      the bytes of the file with that token, or 404

Usage: python3 stubs/search_server.py FOLDER PORT
"""
import hashlib
import html
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, quote, urlsplit

FOLDER = sys.argv[1] if len(sys.argv) > 1 else '.'

RESULT = ('<table cellpadding="0" cellspacing="0" class="result" id="{n}"><tr><td class=f>'
          '<h3 class="t"><font size=-1 color=#0000cc><b>【{type}】</b></font>'
          '<a data-click="{{}}" href="http://www.baidu.com/link?url={token}" target="_blank">{title}</a></h3>'
          '<font size=-1><font class=c>文件格式:</font>{type} - '
          '<a data-nolog href="http://cache.baidu.com/c?url={token}" target="_blank">HTML版</a><br>\n'
          '{summary}<br><span class="g">www.baidu.com/{token}</span>'
          '<span data-nolog class="liketip" id="like{n}"></span><br></font></td></tr></table>\n')


def token(name):
    return hashlib.md5(name.encode('utf-8')).hexdigest()


def text(name):
    with open(os.path.join(FOLDER, name), 'rb') as handle:
        return handle.read().decode('utf-8', 'ignore')


def files():
    return sorted(n for n in os.listdir(FOLDER) if os.path.isfile(os.path.join(FOLDER, n)))


def search(keyword, ext):
    return [n for n in files()
            if os.path.splitext(n)[1][1:].lower() == ext.lower() and (keyword in n or keyword in text(n))]


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = parse_qs(url.query)
        if url.path == '/s':
            self.results(query)
        elif url.path == '/link':
            names = [n for n in files() if token(n) == query.get('url', [''])[0]]
            if names:
                with open(os.path.join(FOLDER, names[0]), 'rb') as handle:
                    self.send(handle.read(), 'application/octet-stream')
            else:
                self.send_error(404)
        else:
            self.send_error(404)

    def results(self, query):
        wd = query.get('wd', [''])[0]
        keyword, _, ext = wd.partition('FileType:')
        keyword, ext = keyword.strip(), ext.strip()
        found = search(keyword, ext)
        start, count = int(query.get('pn', ['0'])[0]), int(query.get('rn', ['10'])[0])
        page = ['<html><body>\n']
        if not found:
            page.append('<p>抱歉，没有找到与<em>%s</em>相关的网页。</p>\n' % html.escape(wd))
        for n, name in enumerate(found[start:start + count], start + 1):
            summary = ' '.join(text(name).split())[:80]
            page.append(RESULT.format(n=n, type=html.escape(ext.upper()), token=token(name),
                                      title=html.escape(os.path.splitext(name)[0]),
                                      summary=html.escape(summary)))
        if start + count < len(found):
            page.append('<a href="/s?wd=%s&pn=%d&rn=%d" class="n">下一页&gt;</a>\n'
                        % (quote(wd), start + count, count))
        page.append('</body></html>\n')
        self.send(''.join(page).encode('utf-8'), 'text/html; charset=utf-8')

    def send(self, body, content_type):
        self.send_response(200)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[2])), Handler).serve_forever()
