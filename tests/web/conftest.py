# Web tests: run against the site started by ./site.sh start (SITE_URL, default http://127.0.0.1:8080/).
import os, re, sqlite3, subprocess, urllib.parse, uuid
from html.parser import HTMLParser
import pytest, requests

BASE = os.environ.get("SITE_URL", "http://127.0.0.1:8080/")
ROOT = os.path.dirname(os.path.dirname(os.path.dirname(os.path.abspath(__file__))))
SITE = os.path.join(ROOT, "004_part")
DB = os.path.join(SITE, "App_Data", "news.db")
MAIL_LOG = os.path.join(ROOT, "build", "run", "mail.log")
ADMIN, ADMIN_PASS = "admin", "admin888"


def url(path):
    return urllib.parse.urljoin(BASE, path)


def tag():
    """A unique suffix for the names a test makes: the tests share one database and run repeatedly."""
    return uuid.uuid4().hex[:8]


def row(html, text):
    """The grid row (<tr>...</tr>) that shows text."""
    return next(r for r in re.findall(r"<tr[^>]*>.*?</tr>", html, re.S) if text in r)


def control(html, text, name):
    """The form name of the control `name` in the grid row that shows `text`."""
    return re.search(r'(?:name|href)="[^"]*?(\w+\$\w+\$%s)' % name, row(html, text)).group(1)


def click(s, path, text, name):
    """Clicks the link button `name` in the grid row showing `text`, as its __doPostBack link does."""
    page = s.get(url(path))
    return post(s, path, {"__EVENTTARGET": control(page.text, text, name), "__EVENTARGUMENT": ""}, page=page)


def db(sql, *args):
    """Runs SQL on the site's database file; returns the rows of a query."""
    con = sqlite3.connect(DB)
    try:
        rows = con.execute(sql, args).fetchall()
        con.commit()
        return rows
    finally:
        con.close()


class _Form(HTMLParser):
    def __init__(self):
        super().__init__()
        self.fields, self.select, self.textarea = {}, None, None

    def handle_starttag(self, tag, a):
        a = dict(a)
        name = a.get("name")
        if tag == "input" and name:
            kind = (a.get("type") or "text").lower()
            if kind in ("submit", "button", "image", "reset", "file"):
                return
            if kind in ("checkbox", "radio") and "checked" not in a:
                return
            self.fields[name] = a.get("value", "on" if kind in ("checkbox", "radio") else "")
        elif tag == "select" and name:
            self.select = name
        elif tag == "option" and self.select:
            if "selected" in a or self.select not in self.fields:
                self.fields[self.select] = a.get("value", "")
        elif tag == "textarea" and name:
            self.textarea = name
            self.fields[name] = ""

    def handle_endtag(self, tag):
        if tag == "select":
            self.select = None
        elif tag == "textarea":
            v = self.fields[self.textarea]   # a browser drops the line break that starts a text area
            self.fields[self.textarea] = v[2:] if v.startswith("\r\n") else v[1:] if v.startswith("\n") else v
            self.textarea = None

    def handle_data(self, data):
        if self.textarea:
            self.fields[self.textarea] += data


def fields(html):
    """The values a browser would post from the page's form (no button)."""
    f = _Form()
    f.feed(html)
    return f.fields


def post(s, path, data=None, button=None, page=None, **kw):
    """Posts a page back as a browser does: the page's own fields, changed by data, and the button clicked.
    Checkboxes named in data with None are unchecked."""
    if page is None:
        page = s.get(url(path))
    values = fields(page.text)
    for k, v in (data or {}).items():
        if v is None:
            values.pop(k, None)
        else:
            values[k] = v
    if button:
        values[button] = "x"
    body = urllib.parse.urlencode(values, encoding="gb2312", errors="xmlcharrefreplace")
    return s.post(page.url, data=body, headers={"Content-Type": "application/x-www-form-urlencoded"}, **kw)


def member_login(s, name, password):
    return s.post(url("memberlogin.aspx"), data={"MemberNameTxt": name, "MemberPassTxt": password, "KeepLoginDrop": "0"})


def captcha(s):
    """The code of a new captcha image of the session, as build/ReadCaptcha.exe reads it."""
    image = s.get(url("Utility/VerifyImg.aspx")).content
    return subprocess.run(["mono", os.path.join(ROOT, "build", "ReadCaptcha.exe")], input=image,
                          capture_output=True, check=True).stdout.decode().strip()


def sign_in(s, name, password, typed=None, typed_password=None):
    """Member sign-in, then the admin sign-in typing `typed`, or else the code of the captcha image."""
    member_login(s, name, password)
    page = s.get(url("admin/admin_login.aspx"))
    code = captcha(s).lower()
    return post(s, "admin/admin_login.aspx", {"AdminNameTxt": name, "AdminPwdTxt": typed_password or password,
                                              "ValidateTxt": typed or code}, "LoginBtn", page=page)


def admin_login(s):
    """Signs in as the seeded administrator."""
    return sign_in(s, ADMIN, ADMIN_PASS)


@pytest.fixture(scope="session")
def agreed():
    """The tests begin behind the licence agreement: the first visitor agrees to it on the site."""
    s = requests.Session()
    r = s.get(BASE)
    if "FirstRun" in r.url:
        post(s, "Utility/FirstRun.aspx", button="AgreeBtn", page=r)


@pytest.fixture
def s(agreed):
    return requests.Session()


@pytest.fixture
def admin(agreed):
    s = requests.Session()
    admin_login(s)
    return s
