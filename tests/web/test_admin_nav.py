# Admin pages: navigation menu, bulletins, polls, links and the guestbook, seen on the public site.
import re
from conftest import click, db, post, row, tag, url






def check(s, path, text, button):
    """Ticks the row box of the grid row showing text and clicks button."""
    page = s.get(url(path))
    box = re.search(r'name="([^"]+Chk)"', row(page.text, text)).group(1)
    return post(s, path, {box: "on"}, button, page=page)




def add_menu(s, name, parent="0"):
    r = post(s, "admin/admin_navmenuadd.aspx", {"MenuTypeDrop": parent, "MenuNameTxt": name,
             "MenuUrlTxt": "http://menu.test/" + name}, "MenuAddBtn")
    assert r.url == url("admin/admin_navmenu.aspx")
    return str(db("Select Menuid From PopMenu Where MenuName=?", name)[0][0])


def test_menu_item_in_public_menu_and_deleted_with_its_children(admin):
    top, sub = "菜" + tag(), "子" + tag()
    top_id = add_menu(admin, top)
    add_menu(admin, sub, top_id)
    assert "├\u3000" + sub in admin.get(url("admin/admin_navmenu.aspx")).text
    post(admin, "admin/admin_maintain.aspx", button="UpdateCacheBtn")
    menu = admin.get(url("links.aspx")).text
    assert "showmenu(event,%s,1,false)" % top_id in menu and ">%s</a>" % top in menu
    assert re.search(r"linkset\[%s\]\[0\] = .*>%s</a>" % (top_id, sub), menu)
    click(admin, "admin/admin_navmenu.aspx", ">%s</a>" % top, "DeleteBtn")
    assert db("Select Menuid From PopMenu Where MenuName In (?,?)", top, sub) == []


def test_pages_shown_with_no_menu_entries(admin):
    menus = db("Select * From PopMenu")
    db("Delete From PopMenu")
    try:
        post(admin, "admin/admin_maintain.aspx", button="UpdateCacheBtn")
        r = admin.get(url("links.aspx"))
        assert r.status_code == 200 and '<span id="PopMenuList">' in r.text
    finally:
        for m in menus:
            db("Insert Into PopMenu Values (%s)" % ",".join("?" * len(m)), *m)
        post(admin, "admin/admin_maintain.aspx", button="UpdateCacheBtn")


def test_menu_order_up(admin):
    top = "序" + tag()
    top_id = add_menu(admin, top)
    a, b = add_menu(admin, "甲" + tag(), top_id), add_menu(admin, "乙" + tag(), top_id)
    click(admin, "admin/admin_navmenu.aspx", "admin_navmenuedit.aspx?id=%s\"" % b, "OrderUpBtn")
    assert db("Select Menuid,Orderid From PopMenu Where Parentid=? Order By Orderid", top_id) == [(int(b), 1), (int(a), 2)]
    click(admin, "admin/admin_navmenu.aspx", ">%s</a>" % top, "DeleteBtn")


def add_bulletin(s, title, end):
    r = post(s, "admin/admin_bulletinadd.aspx", {"BulletinTitleTxt": title, "EndDateTxt": end,
             "BulletinBodyTxt": "<p>it's 公告内容</p>"}, "BulletinAddBtn")
    assert r.url == url("admin/admin_bulletin.aspx")
    return (db("Select Bulletinid,EndDate From aBulletin Where BulletinTitle=?", title) or [None])[0]


def test_bulletin_on_home_page_and_untouched_edit_keeps_end_date(admin):
    title = "告" + tag()
    bid, end = add_bulletin(admin, title, "2030-12-31")
    assert end.startswith("2030-12-31")
    assert 'href="bulletin.aspx?id=%d"' % bid in admin.get(url("index.aspx")).text
    r = post(admin, "admin/admin_bulletinedit.aspx?id=%d" % bid, {"EndDateTxt": ""}, "BulletinEditBtn")
    assert r.url == url("admin/admin_bulletin.aspx")
    r = post(admin, "admin/admin_bulletinedit.aspx?id=%d" % bid, button="BulletinEditBtn")
    assert r.url == url("admin/admin_bulletin.aspx")
    assert db("Select BulletinTitle,BulletinBody,EndDate From aBulletin Where Bulletinid=?", bid) == \
        [(title, "<p>it's 公告内容</p>", end)]
    assert add_bulletin(admin, "无期" + tag(), "") is None


def test_expired_bulletin_marked_and_not_on_home_page(admin):
    title = "旧" + tag()
    bid, _ = add_bulletin(admin, title, "2001-01-01")
    assert "color: Red'>Yes" in row(admin.get(url("admin/admin_bulletin.aspx")).text, title)
    assert 'bulletin.aspx?id=%d"' % bid not in admin.get(url("index.aspx")).text


def test_public_vote_counted_in_admin_poll_list(admin, s):
    title = "票" + tag()
    r = post(admin, "admin/admin_polladd.aspx", {"VoteTitleTxt": title, "VoteItemsTxt": "甲\r\n乙\r\n丙"}, "PollAddBtn")
    assert r.url == url("admin/admin_poll.aspx")
    vid = db("Select Voteid From aPoll Where VoteTitle=?", title)[0][0]
    r = s.post(url("pollview.aspx"), data={"id": vid, "item": "1"})
    assert r.url == url("pollview.aspx?id=%d&poll=over" % vid)
    # The list runs oldest first: the last page (the page number is capped) holds the new poll.
    assert "<td>1</td>" in row(admin.get(url("admin/admin_poll.aspx?page=9999")).text, title)
    check(admin, "admin/admin_poll.aspx?page=9999", title, "DeleteBtn")
    assert db("Select Voteid From aPoll Where Voteid=?", vid) == []


def test_empty_poll_items_refused(admin):
    title = "空" + tag()
    post(admin, "admin/admin_polladd.aspx", {"VoteTitleTxt": title, "VoteItemsTxt": ""}, "PollAddBtn")
    assert db("Select Voteid From aPoll Where VoteTitle=?", title) == []


def test_approved_link_shows_on_links_page(admin):
    name = "0链" + tag()
    post(admin, "linkadd.aspx", {"LinkNameTxt": name, "LinkUrlTxt": "http://link.test/" + name[2:],
         "LinkRemarkTxt": "简介"}, "LinkAddBtn")
    assert db("Select LinkPassed From aLink Where LinkName=?", name) == [(0,)]
    assert name not in admin.get(url("links.aspx")).text
    r = check(admin, "admin/admin_link.aspx", name, "LinkChkBtn")
    assert r.url == url("admin/admin_link.aspx")
    assert name in admin.get(url("links.aspx")).text
    check(admin, "admin/admin_link.aspx", name, "DeleteBtn")
    assert db("Select Linkid From aLink Where LinkName=?", name) == []


def test_delete_guestbook_message(admin, s):
    title = "留" + tag()
    post(s, "message.aspx", {"TitleTxt": title, "UserNameTxt": "访客", "EmailTxt": "guest@mail.test",
         "ContentTxt": "你好"}, "MessageAddBtn")
    assert len(db("Select Messageid From GuestBook Where Title=?", title)) == 1
    check(admin, "admin/admin_message.aspx", title, "DeleteBtn")
    assert db("Select Messageid From GuestBook Where Title=?", title) == []
