#!/usr/bin/env python3
"""替身 (stand-in): 门店的 web 服务器。只有程序和网页用到的地址:
  /                                  门店网页 (index.html 或 --page 给的文件), 引用 /js/client.js
  /js/client.js                      网页回调函数 (cardReadyNtf, readCardResult, writeCardResult)
  /shopuser/findByPhone.do?phone=P   按手机号查会员 (JSON), 要本服务器发的 JSESSIONID
  /index/memeberManage.do?subRdUrl=/shopuser/detail.do?userId=N   会员详情页
每个回答都设一个新的会话 cookie JSESSIONID。会员在 customers.json 里。"""
import argparse
import html
import json
import os
import re
import uuid
from http.cookies import SimpleCookie
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
KEYS = ('id', 'name', 'mphone', 'address', 'shopId', 'shopName', 'createTimeString', 'sexDesc', 'idCode')
LOGIN_PAGE = '<html><head><title>登录</title></head><body><form action="/login.do" method="post">' \
             '请先登录 <input name="user"> <input name="password" type="password"></form></body></html>'


class Handler(BaseHTTPRequestHandler):
    sessions = set()
    page = os.path.join(HERE, 'index.html')

    def do_GET(self):
        url = urlsplit(self.path)
        query = parse_qs(url.query)
        if url.path == '/':
            self.answer(200, 'text/html', read(self.page))
        elif url.path == '/js/client.js':
            self.answer(200, 'application/javascript', read(os.path.join(HERE, 'client.js')))
        elif url.path == '/shopuser/findByPhone.do':
            if self.session() not in self.sessions:
                self.answer(200, 'text/html', LOGIN_PAGE)
                return
            phone = query.get('phone', [''])[0]
            found = [c for c in customers() if c['mphone'] == phone]
            self.answer(200, 'application/json', json.dumps({k: found[0][k] for k in KEYS}, ensure_ascii=False) if found else '')
        elif url.path == '/index/memeberManage.do':
            match = re.search(r'userId=(\d+)', query.get('subRdUrl', [''])[0])
            found = [c for c in customers() if match and str(c['id']) == match.group(1)]
            if found:
                c = found[0]
                body = '<h1>会员详情</h1><p>姓名: %s</p><p>手机: %s</p><p>门店: %s</p><p>地址: %s</p>' % tuple(
                    html.escape(str(c[k])) for k in ('name', 'mphone', 'shopName', 'address'))
            else:
                body = '<p>没有这个会员</p>'
            self.answer(200, 'text/html', '<html><head><title>会员详情</title></head><body>%s</body></html>' % body)
        else:
            self.answer(404, 'text/html', '<html><body>404 Not Found</body></html>')

    def session(self):
        cookie = SimpleCookie(self.headers.get('Cookie', ''))
        return cookie['JSESSIONID'].value if 'JSESSIONID' in cookie else None

    def answer(self, status, content_type, text):
        data = text.encode('utf-8')
        session = uuid.uuid4().hex.upper()
        self.sessions.add(session)
        self.send_response(status)
        self.send_header('Content-Type', content_type + '; charset=UTF-8')
        self.send_header('Content-Length', str(len(data)))
        self.send_header('Set-Cookie', 'JSESSIONID=%s; Path=/' % session)
        self.end_headers()
        self.wfile.write(data)


def read(path):
    with open(path, encoding='utf-8') as f:
        return f.read()


def customers():
    return json.loads(read(os.path.join(HERE, 'customers.json')))


if __name__ == '__main__':
    parser = argparse.ArgumentParser(description=__doc__)
    parser.add_argument('--port', type=int, default=9066)
    parser.add_argument('--page', help='换一个门店网页')
    args = parser.parse_args()
    if args.page:
        Handler.page = os.path.abspath(args.page)
    ThreadingHTTPServer(('127.0.0.1', args.port), Handler).serve_forever()
