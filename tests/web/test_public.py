# The public pages: articles, category lists, search, comments, polls, guestbook, links and the small pages.
import hashlib, html, os, re
import xml.etree.ElementTree as ET
from concurrent.futures import ThreadPoolExecutor
from datetime import datetime, timedelta
from urllib.parse import quote, urlencode
import pytest, requests
from conftest import SITE, db, member_login, post, tag, url




made = []  # the categories this module made: each category makes the site's category tree slower to build


def category(name, **cols):
    names = ["ClassName", "Parentid", "Depth"] + list(cols)
    db("Insert Into aClass (%s) Values (%s)" % (",".join(names), ",".join("?" * len(names))), name, 0, 0, *cols.values())
    made.append(db("Select Classid From aClass Where ClassName=?", name)[0][0])
    return made[-1]


@pytest.fixture(scope="module", autouse=True)
def remove_categories():
    yield
    ids = ",".join(map(str, made)) or "0"
    db("Delete From Remark Where Articleid In (Select Articleid From Article Where Classid In (%s))" % ids)
    db("Delete From Article Where Classid In (%s)" % ids)
    db("Delete From aClass Where Classid In (%s)" % ids)


@pytest.fixture(scope="module")
def cid():
    """A category for the tests that need any one."""
    return category("类" + tag())


def article(cid, title, content="页<caption>正文", **cols):
    names = ["Classid", "Title", "Content", "Summary"] + list(cols)
    db("Insert Into Article (%s) Values (%s)" % (",".join(names), ",".join("?" * len(names))),
       cid, title, content, "摘要" + title, *cols.values())
    return db("Select Articleid From Article Where Title=?", title)[0][0]


def page_link(r, page, id, n):
    """The URL of the page's link to its page n."""
    link = re.search(r'href="(%s\.aspx\?id=%d&(amp;)?page=%d)"' % (page, id, n), r.text).group(1)
    return url(html.unescape(link))


def send(s, path, data):
    """Posts a plain form of the site's pages, gb2312 as a browser sends it."""
    return s.post(url(path), data=urlencode(data, encoding="gb2312"),
                  headers={"Content-Type": "application/x-www-form-urlencoded"})


def member(s):
    """A member put into the database, signed in on session s."""
    name = "p5" + tag()
    db("Insert Into Member (MemberName,MemberPass,Email,Question,Answer,Job,Edu) Values (?,?,?,'q','a','其他','其他')",
       name, hashlib.md5(b"pw123").hexdigest().upper(), name + "@localhost")
    member_login(s, name, "pw123")
    assert s.cookies.get("MemberName") == name
    return name


def test_article_pages_read_and_hits_counted(s, cid):
    t = tag()
    aid = article(cid, "文" + t, "第一页" + t + "<caption>甲正文<page>第二页" + t + "<caption>乙正文")
    r = s.get(url("shownews.aspx?id=%d" % aid))
    assert "第一页" + t in r.text and "甲正文" in r.text and "乙正文" not in r.text
    r = s.get(page_link(r, "shownews", aid, 2))
    assert "第二页" + t in r.text and "乙正文" in r.text
    assert db("Select Hits From Article Where Articleid=?", aid)[0][0] == 2
    r = s.get(url("Utility/HtmlCreator.aspx?file=shownews&id=%d" % aid))
    os.remove(os.path.join(SITE, "n%d.html" % aid))
    assert r.url == url("n%d.html" % aid) and r.content.startswith(b"<") and ("甲正文").encode("gb2312") in r.content


def test_unknown_article_goes_to_the_error_page(s):
    r = s.get(url("shownews.aspx?id=999999999"))
    assert r.url == url("error.aspx?error=dataload") and "未能正确加载数据" in r.text


def test_category_list_paged(s):
    t = tag()
    cid = category("列" + t)
    for i in range(12):
        article(cid, "列%s-%02d" % (t, i))
    r = s.get(url("newslist.aspx?id=%d" % cid))
    assert "列%s-11" % t in r.text and "列%s-01" % t not in r.text
    r = s.get(page_link(r, "newslist", cid, 2))
    assert "列%s-01" % t in r.text and "列%s-00" % t in r.text and "列%s-02" % t not in r.text


def test_search_hit_highlighted(s, cid):
    t = tag()
    article(cid, "关于搜索%s的新闻" % t)
    r = s.get(url("search.aspx?keyword=%s&where=title&id=0" % quote("搜索" + t, encoding="gb2312")))
    assert '<span class="highlight">搜索%s</span>' % t in r.text and "共搜索到新闻" in r.text


def test_searches_at_once_highlight_their_own_keyword(s, cid):
    words = ["甲搜" + tag(), "乙搜" + tag()]
    for w in words:
        article(cid, "关于%s的新闻" % w)

    def marks(w):
        r = requests.get(url("search.aspx?keyword=%s&where=title&id=0" % quote(w, encoding="gb2312")))
        return w, set(re.findall(r'<span class="highlight">([^<]*)</span>', r.text))
    with ThreadPoolExecutor(8) as pool:
        for w, found in pool.map(marks, words * 40):
            assert found == {w}


def test_comment_posted_and_listed_on_page_2(s, cid):
    name, t = member(s), tag()
    aid = article(cid, "评" + t, ReMark=-1)
    r = s.get(url("remark.aspx?id=%d" % aid))
    assert 'name="body"' in r.text
    r = send(s, "remark.aspx", {"id": aid, "body": "首条评论" + t + "\r\n第二行", "face": ""})
    assert r.url == url("remark.aspx?id=%d" % aid) and "首条评论%s<br />第二行" % t in r.text
    assert "首条评论%s<br />第二行" % t in s.get(url("shownews.aspx?id=%d" % aid)).text
    for i in range(20):
        db("Insert Into Remark (Articleid,MemberName,RemarkBody) Values (?,?,?)", aid, name, "后来%02d" % i)
    r = s.get(url("remark.aspx?id=%d" % aid))
    assert "首条评论" + t not in r.text
    r = s.get(page_link(r, "remark", aid, 2))
    assert "首条评论" + t in r.text and "第 1 楼" in r.text


def test_empty_comment_is_not_posted(s, cid):
    member(s)
    aid = article(cid, "空评" + tag(), ReMark=-1)
    r = send(s, "remark.aspx", {"id": aid, "body": "  ", "face": ""})
    assert r.url == url("remark.aspx?id=%d" % aid)
    assert db("Select Count(*) From Remark Where Articleid=?", aid)[0][0] == 0


def test_comment_not_posted_once_the_password_changed(s, cid):
    name = member(s)
    aid = article(cid, "改密" + tag(), ReMark=-1)
    db("Update Member Set MemberPass=? Where MemberName=?", hashlib.md5(b"other1").hexdigest().upper(), name)
    send(s, "remark.aspx", {"id": aid, "body": "评论", "face": ""})
    assert db("Select Count(*) From Remark Where Articleid=?", aid)[0][0] == 0


def test_vote_counted_once(s):
    t = tag()
    db("Insert Into aPoll (VoteTitle,VoteItems,VoteNum) Values (?,?,?)", "调查" + t, "甲\n乙", "0\n0")
    vid = db("Select Voteid From aPoll Where VoteTitle=?", "调查" + t)[0][0]
    r = s.get(url("pollview.aspx?id=%d" % vid))
    assert 'name="item"' in r.text
    r = send(s, "pollview.aspx", {"id": vid, "item": "1"})
    assert r.url == url("pollview.aspx?id=%d&poll=over" % vid) and "总投票数：1" in r.text
    r = send(s, "pollview.aspx", {"id": vid, "item": "1"})
    assert "总投票数：1" in r.text
    assert db("Select VoteNum From aPoll Where Voteid=?", vid)[0][0].split() == ["0", "1"]


def test_poll_list_sums_votes(s):
    t = tag()
    db("Insert Into aPoll (VoteTitle,VoteItems,VoteNum) Values (?,?,?)", "汇总" + t, "甲\n乙", "2\n3")
    vid = db("Select Voteid From aPoll Where VoteTitle=?", "汇总" + t)[0][0]
    page = (db("Select Count(*) From aPoll Where Voteid<=?", vid)[0][0] - 1) // 20 + 1
    r = s.get(url("polls.aspx?page=%d" % page))
    assert re.search(r'汇总%s</a>\s*</td><td[^>]*>\s*5\s*</td>' % t, r.text)


def test_guestbook_message_posted(s):
    t = tag()
    form = {"TitleTxt": "留言" + t, "UserNameTxt": "访客", "EmailTxt": "guest@example.com", "ContentTxt": "第一行\n第二行"}
    r = post(s, "message.aspx", form, "MessageAddBtn")
    assert "留言" + t in r.text and "第一行<br />第二行" in r.text
    r = post(s, "message.aspx", dict(form, TitleTxt=""), "MessageAddBtn")
    assert db("Select Count(*) From GuestBook Where Caller='访客' And Content='第一行<br />第二行' And Title Like ?",
              "%" + t) == [(1,)]


def test_link_submitted_then_edited_by_owner(s):
    name, t = member(s), tag()
    form = {"LinkNameTxt": "站" + t, "LinkUrlTxt": "http://example.com/" + t, "LinkRemarkTxt": "简介"}
    post(s, "linkadd.aspx", dict(form, LinkNameTxt=""), "LinkAddBtn")
    r = post(s, "linkadd.aspx", form, "LinkAddBtn")
    assert "请等待管理员审核" in r.text
    assert db("Select LinkName,MemberName,LinkPassed From aLink Where LinkUrl Like ?", "%" + t) == [("站" + t, name, 0)]
    lid = db("Select Linkid From aLink Where LinkUrl Like ?", "%" + t)[0][0]
    post(s, "linkedit.aspx?id=%d" % lid, {"LinkRemarkTxt": "新简介"}, "LinkEditBtn")
    assert db("Select LinkRemark,LinkPassed From aLink Where Linkid=?", lid) == [("新简介", 0)]
    db("Update aLink Set LinkPassed=-1 Where Linkid=?", lid)
    page = (db("Select Count(*) From aLink Where LinkPassed<>0 And LinkName<=?", "站" + t)[0][0] - 1) // 20 + 1
    assert 'href="linkedit.aspx?id=%d">修改</a>' % lid in s.get(url("links.aspx?page=%d" % page)).text
    r = s.get(url("linkedit.aspx?id=%d" % lid))
    assert "站" + t in r.text
    r = post(s, "linkedit.aspx?id=%d" % lid, {"LinkNameTxt": "新站" + t}, "LinkEditBtn", page=r)
    assert r.url == url("links.aspx")
    assert db("Select LinkName From aLink Where Linkid=?", lid) == [("新站" + t,)]


def test_link_not_added_once_the_password_changed(s):
    name, t = member(s), tag()
    page = s.get(url("linkadd.aspx"))
    db("Update Member Set MemberPass=? Where MemberName=?", hashlib.md5(b"other1").hexdigest().upper(), name)
    form = {"LinkNameTxt": "站" + t, "LinkUrlTxt": "http://example.com/" + t, "LinkRemarkTxt": "简介"}
    post(s, "linkadd.aspx", form, "LinkAddBtn", page=page)
    assert db("Select Count(*) From aLink Where LinkUrl Like ?", "%" + t) == [(0,)]


def test_link_edit_refused_to_another_member(s):
    t = tag()
    db("Insert Into aLink (LinkName,LinkUrl,LinkRemark,MemberName,LinkPassed) Values (?,?,'简介','someone',-1)",
       "他站" + t, "http://example.com/" + t)
    lid = db("Select Linkid From aLink Where LinkUrl Like ?", "%" + t)[0][0]
    member(s)
    r = s.get(url("linkedit.aspx?id=%d" % lid))
    assert r.url == url("error.aspx?error=dataload")


def test_bulletin_shown(s):
    t, now = tag(), datetime.now()
    db("Insert Into aBulletin (BulletinTitle,BulletinBody,MemberName,AddDate,EndDate) Values (?,?,'admin',?,?)",
       "公告" + t, "公告正文" + t, now, now + timedelta(days=2))
    bid = db("Select Bulletinid From aBulletin Where BulletinTitle=?", "公告" + t)[0][0]
    r = s.get(url("bulletin.aspx?id=%d" % bid))
    assert "公告" + t in r.text and "公告正文" + t in r.text


def test_hot_lists_top_category_articles(s, cid, request):
    t = tag()
    article(cid, "热文" + t, Hits=5)
    r = s.get(url("hot.aspx"))
    if "热文" + t not in r.text:  # the page lists nothing while the category tree read at start is empty
        post(request.getfixturevalue("admin"), "admin/admin_maintain.aspx", button="UpdateCacheBtn")
        r = s.get(url("hot.aspx"))
    assert "热文" + t in r.text


def test_picture_lists_image_news(s):
    t = tag()
    article(category("图" + t, ImgClass=-1), "图文" + t, ImgNews=-1, TitleImg="UpLoad/x.gif")
    r = s.get(url("picture.aspx"))
    assert "图文" + t in r.text and 'src="UpLoad/x.gif"' in r.text


def test_topic_lists_its_articles(s, cid):
    t = tag()
    db("Insert Into aTopic (Topic) Values (?)", "专题" + t)
    tid = db("Select Topicid From aTopic Where Topic=?", "专题" + t)[0][0]
    article(cid, "专文" + t, Topicid=tid)
    r = s.get(url("topic.aspx"))
    assert "专题" + t in r.text and "专文" + t in r.text


def test_site_map_about_and_error_pages(s):
    assert re.search(r"<title>[^<]*网站地图", s.get(url("navigatemap.aspx")).text)
    about = ET.parse(os.path.join(SITE, "Config", "About.xml")).findtext("About")
    assert about in s.get(url("aboutus.aspx")).text
    assert "未登录用户无法使用此服务" in s.get(url("error.aspx?error=logout")).text


def test_pages_shown_at_once_keep_their_headers(s):
    def scripts(path):
        return requests.get(url(path)).text.split("</head>")[0].count("JScript/Media.js")
    with ThreadPoolExecutor(8) as pool:
        assert set(pool.map(scripts, ["aboutus.aspx", "navigatemap.aspx", "topic.aspx", "search.aspx"] * 25)) == {1}


def test_rss_of_one_category(s):
    t = tag()
    cid = category("订" + t)
    article(cid, "订阅%s&hellip; A &amp; &lt;B&gt;" % t)   # stored as the article pages store "…A & <B>"
    aid = article(cid, "订阅" + t)
    r = s.get(url("Utility/Rss.aspx?id=%d" % cid))
    rss = ET.fromstring(r.content.decode("gb2312").encode(), ET.XMLParser(encoding="utf-8"))
    items = rss.findall("channel/item")
    assert [i.findtext("title") for i in items] == ["订阅" + t, "订阅%s… A & <B>" % t]
    assert items[0].findtext("link").endswith("/shownews.aspx?id=%d" % aid)
