# Admin: articles, review, keywords, comments, categories and topics, signed in as the administrator.
import os, re
import pytest
from conftest import url, db, fields, post, row, tag, SITE




def js_escape(s):
    """JavaScript's escape(), which the pages' callback script applies to its argument."""
    keep = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789@*_+-./"
    return "".join(c if c in keep else "%%%02X" % ord(c) if ord(c) < 256 else "%%u%04X" % ord(c) for c in s)


def get(s, path):
    return s.get(url(path))




def box(html, marker):
    """The name of the check box in the grid row that holds marker."""
    return re.search(r'<input[^>]*type="checkbox"[^>]*name="([^"]+)"', row(html, marker)).group(1)


def add_class(admin, name, parent=0):
    post(admin, "admin/admin_classadd.aspx", {"ClassNameTxt": name, "ClassDrop": str(parent)}, "ClassAddBtn")
    return db("select Classid from aClass where ClassName=?", name)[0][0]


def add_article(classid, title, content="页<caption>内容", topic=0, table="Article"):
    db("insert into %s (Classid,Title,Content,Summary,Topicid) values (?,?,?,?,?)" % table,
       classid, title, content, "摘要", topic)
    return db("select Articleid from %s where Title=?" % table, title)[0][0]


def add_topic(admin, name):
    post(admin, "admin/admin_topicadd.aspx", {"TopicTxt": name}, "TopicAddBtn")
    return db("select Topicid from aTopic where Topic=?", name)[0][0]


def delete_topic(admin, name):
    r = get(admin, "admin/admin_topic.aspx")
    target = re.search(r"__doPostBack\((?:'|&#39;)([^'&]+)", row(r.text, name)).group(1)
    post(admin, "admin/admin_topic.aspx", {"__EVENTTARGET": target}, page=r)


def test_category_and_child_in_site_map(admin):
    parent, child = "类" + tag(), "子" + tag()
    pid = add_class(admin, parent)
    cid = add_class(admin, child, pid)
    assert db("select Parentid, Depth from aClass where Classid=?", cid) == [(pid, 1)]
    page = get(admin, "navigatemap.aspx").text
    assert parent in page and child in page
    with open(os.path.join(SITE, "Config", "Web.sitemap"), encoding="utf-8") as f:
        assert re.search(r'<siteMapNode id="%d"[^>]*>\s*<siteMapNode id="%d"' % (pid, cid), f.read())


def test_delete_category_with_its_children_and_articles(admin):
    u = tag()
    pid = add_class(admin, "删" + u)
    cid = add_class(admin, "删子" + u, pid)
    aid = add_article(cid, "删文" + u)
    r = get(admin, "admin/admin_class.aspx")
    target = re.search(r"__doPostBack\((?:'|&#39;)([^'&]+DeleteBtn)", row(r.text, "删" + u)).group(1)
    post(admin, "admin/admin_class.aspx", {"__EVENTTARGET": target}, page=r)
    assert db("select count(*) from aClass where Classid in (?,?)", pid, cid) == [(0,)]
    assert db("select count(*) from Article where Articleid=?", aid) == [(0,)]
    assert "删子" + u not in get(admin, "navigatemap.aspx").text


def test_edit_category_moves_it_under_a_parent(admin):
    u = tag()
    pid, cid = add_class(admin, "父" + u), add_class(admin, "移" + u)
    db("update aClass set ClassSummary='一行<br />二行 &amp; 更多' where Classid=?", cid)
    post(admin, None, {"ClassNameTxt": "改" + u, "ClassDrop": str(pid)}, "ClassEditBtn",
         page=get(admin, "admin/admin_classedit.aspx?id=%d" % cid))
    assert db("select ClassName, Parentid, Depth, ClassSummary from aClass where Classid=?", cid) == \
        [("改" + u, pid, 1, "一行<br />二行 &amp; 更多")]
    with open(os.path.join(SITE, "Config", "Web.sitemap"), encoding="utf-8") as f:
        assert re.search(r'<siteMapNode id="%d"[^>]*>\s*<siteMapNode id="%d"' % (pid, cid), f.read())


def test_unknown_category_goes_to_the_error_page(admin):
    assert get(admin, "admin/admin_classedit.aspx?id=999999").url.endswith("admin/admin_error.aspx?error=dataload")


def test_order_down_swaps_a_category_with_the_next(admin):
    u = tag()
    pid = add_class(admin, "序" + u)
    a, b = add_class(admin, "前" + u, pid), add_class(admin, "后" + u, pid)
    r = get(admin, "admin/admin_class.aspx")
    target = re.search(r"__doPostBack\((?:'|&#39;)([^'&]+OrderDownBtn)", row(r.text, "前" + u)).group(1)
    post(admin, None, {"__EVENTTARGET": target}, page=r)
    assert db("select Classid, Orderid, LastNode from aClass where Parentid=? order by Orderid", pid) == [(b, 1, 0), (a, 2, -1)]


def test_write_two_page_article(admin):
    u = tag()
    cid = add_class(admin, "子" + u, add_class(admin, "类" + u))
    r = get(admin, "admin/admin_articleadd.aspx")
    # 添加分页: the first page goes to the member's staging row through a client callback
    answer = post(admin, "admin/admin_articleadd.aspx", {"__CALLBACKID": "__Page",
                  "__CALLBACKPARAM": js_escape("1,0,1,admin&第一页<caption><p>甲%s</p>" % u)}, page=r)
    assert "1,1&" in answer.text
    post(admin, "admin/admin_articleadd.aspx", {"ClassDrop": str(cid), "TitleTxt": "双页" + u, "SummaryTxt": "摘要",
         "PageCaption": "1,2&第二页", "PageContent": "<p>乙%s</p>" % u}, "ArticleAddBtn", page=r)
    [(aid,)] = db("select Articleid from Article where Title=? and Classid=?", "双页" + u, cid)
    first = get(admin, "shownews.aspx?id=%d" % aid).text
    second = get(admin, "shownews.aspx?id=%d&page=2" % aid).text
    assert "第一页" in first and "甲" + u in first and "乙" + u not in first
    assert "第二页" in second and "乙" + u in second


def callback(admin, page, arg):
    return post(admin, None, {"__CALLBACKID": "__Page", "__CALLBACKPARAM": js_escape(arg)}, page=page).text


def test_emptied_page_dropped_when_an_earlier_one_is_opened(admin):
    u = tag()
    cid = add_class(admin, "空" + u)
    r = get(admin, "admin/admin_articleadd.aspx")
    callback(admin, r, "1,0,1,admin&一<caption>甲'+%s" % u)
    callback(admin, r, "1,1,2,admin&二<caption>乙")
    # the third page is emptied, then the first chosen: the script drops the list's last entry
    assert callback(admin, r, "2,2,3,admin,0&").endswith("2,0,2&一<caption>甲'+%s" % u)
    post(admin, None, {"ClassDrop": str(cid), "TitleTxt": "空" + u, "SummaryTxt": "摘要", "PageCaption": "0,2&一",
                       "PageContent": "甲'+" + u}, "ArticleAddBtn", page=r)
    assert db("select Content from Article where Title=?", "空" + u) == [("一<caption>甲'+%s<page>二<caption>乙" % u,)]


def test_edit_article_title(admin):
    u = tag()
    cid = add_class(admin, "编" + u)
    aid = add_article(cid, "旧题" + u, "一<caption>A<page>二<caption>B")
    r = get(admin, "admin/admin_articleedit.aspx?id=%d&nc=true" % aid)
    # the browser's script puts the page's place before the caption when the form is sent
    post(admin, None, {"TitleTxt": "新题" + u, "PageCaption": "0,2&" + fields(r.text)["PageCaption"],
                       "PageContent": "A"}, "ArticleEditBtn", page=r)
    assert db("select Title, Content from Article where Articleid=?", aid) == [("新题" + u, "一<caption>A<page>二<caption>B")]


def test_edit_emptied_page_dropped_when_an_earlier_one_is_opened(admin):
    u = tag()
    aid = add_article(add_class(admin, "编" + u), "三页" + u, "一<caption>A'+1<page>二<caption>B<page>三<caption>C")
    r = get(admin, "admin/admin_articleedit.aspx?id=%d&nc=true" % aid)
    assert callback(admin, r, "2,0,3,admin,2&一<caption>A'+1").endswith("2,2,3&三<caption>C")
    assert callback(admin, r, "2,2,3,admin,0&").endswith("2,0,2&一<caption>A'+1")
    post(admin, None, {"PageCaption": "0,2&一", "PageContent": "A'+1"}, "ArticleEditBtn", page=r)
    assert db("select Content from Article where Articleid=?", aid) == [("一<caption>A'+1<page>二<caption>B",)]


def test_approve_submission(admin):
    u = tag()
    add_article(1, "投稿" + u, table="Article_nc")
    r = get(admin, "admin/admin_articlechk.aspx")
    post(admin, None, {box(r.text, "投稿" + u): "on"}, "CheckBtn", page=r)
    assert db("select CheckUserid, Content from Article where Title=?", "投稿" + u) == [("admin", "页<caption>内容")]
    assert db("select count(*) from Article_nc where Title=?", "投稿" + u) == [(0,)]


def test_move_articles_between_categories(admin):
    u = tag()
    a, b = add_class(admin, "甲" + u), add_class(admin, "乙" + u)
    one, two = add_article(a, "一" + u), add_article(a, "二" + u)
    post(admin, "admin/admin_articlemove.aspx", {"OldClassDrop": str(a), "NewClassDrop": str(b)}, "MoveBtn")
    assert db("select Classid from Article where Articleid in (?,?)", one, two) == [(b,), (b,)]
    # and the checked one back from the list of category b
    r = get(admin, "admin/admin_article.aspx?id=%d" % b)
    post(admin, None, {box(r.text, "一" + u): "on", "ClassDrop": str(a)}, "ChangeClassBtn", page=r)
    assert db("select Articleid, Classid from Article where Articleid in (?,?) order by Articleid", one, two) == [(one, a), (two, b)]


@pytest.mark.parametrize("page, table", [("admin_article.aspx", "Article"), ("admin_articlechk.aspx", "Article_nc")])
def test_list_pages_keep_the_category(admin, page, table):
    u = tag()
    cid = add_class(admin, "页" + u)
    for i in range(21):
        add_article(cid, "第%02d篇%s" % (i, u), table=table)
    first = get(admin, "admin/%s?id=%d" % (page, cid)).text
    assert "%s?id=%d&page=2" % (page, cid) in first
    second = get(admin, "admin/%s?id=%d&page=2" % (page, cid)).text
    assert "第00篇" + u in second and "第01篇" + u not in second


def test_keyword_add_and_edit(admin):
    u = tag()
    aid = add_article(add_class(admin, "词" + u), "关键字" + u, "页<caption>说到词%s新了" % u)
    post(admin, "admin/admin_keyadd.aspx", {"KeyNameTxt": "词" + u, "KeyUrlTxt": "http://a.example/" + u,
                                            "KeyAltTxt": "提示"}, "KeyAddBtn")
    [(kid,)] = db("select Keyid from aKey where KeyName=?", "词" + u)
    assert '<a href="http://a.example/%s" title="提示"' % u in get(admin, "shownews.aspx?id=%d" % aid).text
    post(admin, None, {"KeyNameTxt": "词%s新" % u, "KeyUrlTxt": "http://b.example/?a=1&b=" + u}, "KeyEditBtn",
         page=get(admin, "admin/admin_keyedit.aspx?id=%d" % kid))
    assert db("select KeyName, KeyUrl, KeyAlt from aKey where Keyid=?", kid) == [("词%s新" % u, "http://b.example/?a=1&b=" + u, "提示")]
    assert '<a href="http://b.example/?a=1&b=%s"' % u in get(admin, "shownews.aspx?id=%d" % aid).text


def test_delete_comment(admin):
    body = "评论" + tag()
    db("insert into Remark (Articleid,MemberName,RemarkBody,Face,MemberIP) values (1,'admin',?,'','127.0.0.1')", body)
    r = get(admin, "admin/admin_remark.aspx")
    post(admin, None, {box(r.text, body): "on"}, "DeleteBtn", page=r)
    assert db("select count(*) from Remark where RemarkBody=?", body) == [(0,)]


def test_topic_add_rename_delete(admin):
    name = "专题" + tag()
    tid = add_topic(admin, name)
    post(admin, "admin/admin_topicedit.aspx?id=%d" % tid, {"TopicTxt": name + "改"}, "TopicEditBtn")
    assert db("select Topic from aTopic where Topicid=?", tid) == [(name + "改",)]
    delete_topic(admin, name + "改")
    assert db("select count(*) from aTopic where Topicid=?", tid) == [(0,)]


def test_article_of_a_deleted_topic_still_opens(admin):
    u = tag()
    tid = add_topic(admin, "专题" + u)
    aid = add_article(add_class(admin, "题" + u), "专题文" + u, topic=tid)
    delete_topic(admin, "专题" + u)
    r = get(admin, "admin/admin_articleedit.aspx?id=%d&nc=true" % aid)
    assert r.status_code == 200 and fields(r.text)["TitleTxt"] == "专题文" + u


def test_empty_topic_refused(admin):
    post(admin, "admin/admin_topicadd.aspx", {"TopicTxt": ""}, "TopicAddBtn")
    assert db("select count(*) from aTopic where Topic=''") == [(0,)]
