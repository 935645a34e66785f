# The start of the site: the licence agreement, the home page, the product activation.
import os, re, time, uuid
from datetime import datetime, timedelta
import requests
from conftest import SITE, db, post, url

REGINFO = os.path.join(SITE, "Config", "RegInfo.config")


def reginfo(first_run=None):
    """The text of RegInfo.config; with first_run, sets its FirstRun value first."""
    with open(REGINFO, encoding="utf-8") as f:
        text = f.read()
    if first_run is not None:
        text = re.sub(r'<FirstRun value="[^"]*"', '<FirstRun value="%s"' % first_run, text)
        with open(REGINFO, "w", encoding="utf-8") as f:
            f.write(text)
    return text


def test_first_visit_agrees_then_home_shows_the_database():
    tag = uuid.uuid4().hex[:8]
    cls, title, bulletin = "分类" + tag, "文章" + tag, "公告" + tag
    now = datetime.now()
    day = lambda d: d.strftime("%Y-%m-%d %H:%M:%S")
    db("Insert Into aClass (ClassName,Parentid,Orderid,Depth) Values (?,0,0,0)", cls)
    cid = db("Select Classid From aClass Where ClassName=?", cls)[0][0]
    db("Insert Into Article (Classid,Title,Content,Summary,AddTime) Values (?,?,'正文','摘要',?)", cid, title, day(now))
    db("Insert Into aBulletin (BulletinTitle,BulletinBody,AddDate,EndDate) Values (?,'内容',?,?)",
       bulletin, day(now), day(now + timedelta(days=3)))
    reginfo("true")
    try:
        # A site that was agreed keeps that in memory: restarting the application makes it fresh.
        if "FirstRun" not in requests.get(url("")).url:
            os.utime(os.path.join(SITE, "Web.config"))
            for _ in range(120):
                time.sleep(1)
                try:
                    if "FirstRun" in requests.get(url(""), timeout=30).url:
                        break
                except requests.RequestException:
                    pass
        s = requests.Session()
        r = s.get(url("index.aspx"))
        assert r.url == url("Utility/FirstRun.aspx") and "AgreeBtn" in r.text
        r = post(s, "Utility/FirstRun.aspx", button="AgreeBtn", page=r)
        assert r.url == url("index.aspx")
        assert 'FirstRun value="false"' in reginfo()
        assert cls in r.text and title in r.text and bulletin in r.text
        assert 'href="search.aspx"' in r.text and 'href="Utility/Rss.aspx"' in r.text
    finally:
        reginfo("false")


def test_wrong_activation_code_is_refused(s):
    code = "0" * 32
    r = post(s, "Utility/ProductReg.aspx", {"ActivationTxt": code}, "ActivationBtn")
    assert "感谢您激活本产品" in r.text and code in reginfo()
    r = s.get(url("Utility/ProductReg.aspx"))
    assert "激活码无效" in r.text and code not in reginfo()
    assert re.search(r'id="CopyTxt"[^>]*>[0-9A-F]{64,}</textarea>', r.text)


def test_version_dialog_shows_version_and_copyright(s):
    r = s.get(url("Utility/Imprint.aspx"))
    assert re.search(r"版本号：\d+\.\d+\.\d+\.\d+", r.text) and "Copyright (C)" in r.text
