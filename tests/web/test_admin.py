# The admin pages: sign-in, the frame, settings, maintenance, statistics, logs, files, members and groups.
import os, re
from concurrent.futures import ThreadPoolExecutor
import pytest, requests
from conftest import SITE, ADMIN, ADMIN_PASS, captcha, click, control, db, member_login, post, sign_in, tag, url

CONFIG = os.path.join(SITE, "Config")


def last_log(like):
    return db("Select LogContent From Logs Where LogContent Like ? Order By Logid Desc Limit 1", like)[0][0]






def add_member(admin, name, group="0", password="pass1234"):
    post(admin, "admin/admin_memberadd.aspx",
         {"MemberNameTxt": name, "MemberPassTxt": password, "ReMemberPassTxt": password, "GroupDrop": group,
          "EmailTxt": name + "@example.com", "QuestionTxt": "q", "AnswerTxt": "a"}, "MemberAddBtn")
    return db("Select Memberid, Groupid From Member Where MemberName=?", name)[0]


def add_group(admin, name, **rights):
    post(admin, "admin/admin_groupadd.aspx", dict({"GroupNameTxt": name}, **{k + "Chk": "on" for k in rights}),
         "GroupAddBtn")
    return db("Select Groupid From Groups Where GroupName=?", name)[0][0]


def test_visitor_is_refused(s):
    r = s.get(url("admin/admin_config.aspx"))
    assert r.url == url("admin/admin_error.aspx?error=logout") and "请先以会员身份登录" in r.text
    assert s.get(url("admin/admin_main.aspx")).url == url("admin/admin_error.aspx?error=logout")


def test_sign_in_with_the_captcha_image_opens_the_frame(s):
    member_login(s, ADMIN, ADMIN_PASS)
    page = s.get(url("admin/admin_login.aspx"))
    assert '../Utility/VerifyImg.aspx' in page.text
    data = {"AdminNameTxt": ADMIN, "AdminPwdTxt": ADMIN_PASS, "ValidateTxt": captcha(s).lower()}
    r = post(s, "admin/admin_login.aspx", data, "LoginBtn", page=page)
    assert r.url == url("admin/index.htm") and 'src="admin_menu.htm"' in r.text and 'src="admin_main.aspx"' in r.text
    menu = s.get(url("admin/admin_menu.htm")).text
    for link in re.findall(r'href="(admin_\w+\.aspx)"', menu):
        if link != "admin_logout.aspx":
            page = s.get(url("admin/" + link))
            assert page.status_code == 200 and page.url == url("admin/" + link), link
    s.get(url("admin/admin_logout.aspx"))
    assert "验证码已过期" in post(s, "admin/admin_login.aspx", data, "LoginBtn").text   # a code serves once


def test_wrong_password_captcha_or_expired_captcha_is_refused(s):
    assert "用户名或密码错误" in sign_in(s, ADMIN, ADMIN_PASS, typed_password="wrong").text
    assert "验证码错误" in sign_in(s, ADMIN, ADMIN_PASS, typed="CD34").text
    assert "验证码已过期" in post(s, "admin/admin_login.aspx", {"AdminNameTxt": ADMIN, "AdminPwdTxt": ADMIN_PASS,
                                                        "ValidateTxt": "CD34"}, "LoginBtn").text
    assert s.get(url("admin/admin_main.aspx")).url == url("admin/admin_login.aspx")


def test_main_shows_the_administrator_and_the_server(admin):
    r = admin.get(url("admin/admin_main.aspx"))
    assert "系统超级管理员" in r.text and ADMIN in r.text and "版本号" in r.text and ".NET CLR" in r.text


def test_sign_out(admin):
    r = admin.get(url("admin/admin_logout.aspx"))
    assert 'id="Rest"' in r.text and "url=../index.aspx" in r.text
    assert admin.get(url("admin/admin_main.aspx")).url == url("admin/admin_login.aspx")


def test_settings_change_takes_effect(admin):
    names = ["AppConfig.config", "Ad.xml", "About.xml"]
    saved = {n: open(os.path.join(CONFIG, n), "rb").read() for n in names}
    about = "<p>关于 %s</p>" % tag()
    try:
        post(admin, "admin/admin_config.aspx", {"StatisticChk": None, "AboutTxt": about}, "ConfigBtn")
        assert 'Statistic value="False"' in open(os.path.join(CONFIG, "AppConfig.config"), encoding="utf-8").read()
        assert about in open(os.path.join(CONFIG, "About.xml"), encoding="utf-8").read()
        assert "未开启站点统计功能" in admin.get(url("admin/admin_statistic.aspx")).text
        post(admin, "admin/admin_config.aspx", {"StatisticChk": "on"}, "ConfigBtn")
        assert "未开启站点统计功能" not in admin.get(url("admin/admin_statistic.aspx")).text
    finally:
        for n in names:
            open(os.path.join(CONFIG, n), "wb").write(saved[n])
        post(admin, "admin/admin_maintain.aspx", button="UpdateCacheBtn")


def test_closed_site_shows_its_message_until_reopened(admin, s):
    message, state = "维护中 %s" % tag(), os.path.join(CONFIG, "State.xml")
    saved = open(state, "rb").read()
    try:
        post(admin, "admin/admin_maintain.aspx", {"MessageTxt": message}, "CloseBtn")
        assert message in s.get(url("index.aspx")).text
        assert last_log("%站点") == "关闭站点"
        post(admin, "admin/admin_maintain.aspx", button="CloseBtn")
        assert message not in s.get(url("index.aspx")).text and last_log("%站点") == "开放站点"
    finally:
        if 'Open value="False"' in open(state, encoding="utf-8").read():
            post(admin, "admin/admin_maintain.aspx", button="CloseBtn")
        open(state, "wb").write(saved)


def test_compacted_database_keeps_its_rows(admin):
    tables = [t for (t,) in db("Select name From sqlite_master Where type='table' And name<>'sqlite_sequence'")]
    count = lambda: {t: db("Select Count(*) From [%s]" % t)[0][0] for t in tables}
    before = count()
    r = post(admin, "admin/admin_maintain.aspx", button="CompressBtn")
    assert r.url == url("admin/admin_maintain.aspx") and "数据库大小" in r.text
    assert count() == before and not os.path.exists(os.path.join(SITE, "App_Data", "news.db.bak"))


def test_static_pages_are_removed(admin):
    page = os.path.join(SITE, "n999999p2.html")
    open(page, "w").write("x")
    try:
        post(admin, "admin/admin_maintain.aspx", button="UpdateHtmlBtn")
        assert not os.path.exists(page)
    finally:
        if os.path.exists(page):
            os.remove(page)


class _From(requests.adapters.HTTPAdapter):
    """Connects from another loopback address."""
    def init_poolmanager(self, *args, **kwargs):
        kwargs["source_address"] = ("127.0.0.2", 0)
        super().init_poolmanager(*args, **kwargs)


def test_visit_from_another_address_is_counted(admin):
    other, local = tag(), tag()
    visitor = requests.Session()
    visitor.mount("http://", _From())
    visitor.get(url("admin/admin_error.aspx?visit=" + other))
    requests.get(url("admin/admin_error.aspx?visit=" + local))
    r = admin.get(url("admin/admin_statistic.aspx"))
    assert other in r.text and "127.0.0.2" in r.text and local not in r.text
    count = re.search(r'<Count value="(\d+)"', open(os.path.join(CONFIG, "Statistic.xml"), encoding="utf-8").read())
    members = db("Select Count(*) From Member")[0][0]
    text = re.sub(r"\s+", "", admin.get(url("admin/admin_resetnum.aspx")).text)
    assert "今日访问量：</td><td>%s<" % count.group(1) in text and "会员总数：</td><td>%d<" % members in text


def test_visits_at_once_are_all_counted(s):
    def visit(v):
        visitor = requests.Session()
        visitor.mount("http://", _From())
        return visitor.get(url("admin/admin_error.aspx?visit=" + v)).status_code
    before = int(re.search(r'<Count value="(\d+)"', open(os.path.join(CONFIG, "Statistic.xml"), encoding="utf-8").read()).group(1))
    visits = [tag() for _ in range(40)]
    with ThreadPoolExecutor(8) as pool:
        assert set(pool.map(visit, visits)) == {200}
    text = open(os.path.join(CONFIG, "Statistic.xml"), encoding="utf-8").read()
    assert int(re.search(r'<Count value="(\d+)"', text).group(1)) == before + 40 and all(v in text for v in visits)


def test_old_log_entries_are_deleted(admin):
    old, new = "旧日志" + tag(), "新日志" + tag()
    db("Insert Into Logs (MemberName,LogContent,ExecuteTime) Values ('admin',?,datetime('now','localtime','-3 days'))", old)
    db("Insert Into Logs (MemberName,LogContent) Values ('admin',?)", new)
    page = admin.get(url("admin/admin_logs.aspx"))
    checks = {control(page.text, t, "LogChk"): "on" for t in (old, new)}
    post(admin, "admin/admin_logs.aspx", checks, "DeleteBtn", page=page)
    assert db("Select LogContent From Logs Where LogContent In (?,?)", old, new) == [(new,)]


def test_uploaded_file_is_deleted(admin):
    name = "test%s.txt" % tag()
    path = os.path.join(SITE, "UpLoad", name)
    open(path, "w").write("x")
    try:
        page = admin.get(url("admin/admin_upfiles.aspx"))
        post(admin, "admin/admin_upfiles.aspx", {control(page.text, name, "FileChk"): "on"}, "DeleteBtn", page=page)
        assert not os.path.exists(path)
    finally:
        if os.path.exists(path):
            os.remove(path)


def test_member_added_to_a_group_and_edited_as_ordinary(admin):
    name, group = "m" + tag(), "g" + tag()
    gid = add_group(admin, group, Article=1)
    try:
        mid, added_to = add_member(admin, name, str(gid))
        assert added_to == gid
        page = "admin/admin_memberedit.aspx?id=%d" % mid
        post(admin, page, {"GroupDrop": "0"}, "MemberEditBtn")
        r = post(admin, page, {"RealNameTxt": "张三"}, "MemberEditBtn")
        assert r.url == url("admin/admin_member.aspx")
        assert db("Select Groupid, RealName From Member Where Memberid=?", mid) == [(0, "张三")]
        r = post(admin, page, {"MemberNameTxt": ADMIN}, "MemberEditBtn")
        assert r.url == url("admin/admin_error.aspx?error=modify") and "修改失败" in r.text
    finally:
        db("Delete From Member Where MemberName=?", name)
        db("Delete From Groups Where Groupid=?", gid)


def test_member_found_locked_and_deleted(admin):
    name = "m" + tag()
    mid = add_member(admin, name)[0]
    try:
        assert name in admin.get(url("admin/admin_member.aspx?who=" + name)).text
        click(admin, "admin/admin_member.aspx?who=" + name, name, "LockBtn")
        assert db("Select MemberLock From Member Where Memberid=?", mid) == [(-1,)]
        click(admin, "admin/admin_member.aspx?who=" + name, name, "DeleteBtn")
        assert db("Select Count(*) From Member Where Memberid=?", mid) == [(0,)]
        click(admin, "admin/admin_member.aspx?who=" + ADMIN, ">%s</a>" % ADMIN, "DeleteBtn")
        assert db("Select Count(*) From Member Where Memberid=1") == [(1,)]
    finally:
        db("Delete From Member Where Memberid=?", mid)


def test_group_right_removed_refuses_its_member(admin):
    name, group = "m" + tag(), "g" + tag()
    gid = add_group(admin, group, Member=1)
    try:
        add_member(admin, name, str(gid))
        s = requests.Session()
        assert sign_in(s, name, "pass1234").url == url("admin/index.htm")
        page = s.get(url("admin/admin_member.aspx"))
        assert page.url == url("admin/admin_member.aspx")
        post(admin, "admin/admin_groupedit.aspx?id=%d" % gid, {"MemberChk": None, "LinkChk": "on"}, "GroupEditBtn")
        assert db("Select Member, Link From Groups Where Groupid=?", gid) == [(0, -1)]
        r = s.get(url("admin/admin_member.aspx"))
        assert r.url == url("admin/admin_error.aspx?error=cantmanage") and "没有管理此功能的权限" in r.text
        assert post(s, "admin/admin_member.aspx", page=page).url == url("admin/admin_error.aspx?error=cantmanage")
    finally:
        db("Delete From Member Where MemberName=?", name)
        db("Delete From Groups Where Groupid=?", gid)


def test_deleted_group_leaves_its_members_ordinary(admin):
    name, group = "m" + tag(), "g" + tag()
    gid = add_group(admin, group, Bulletin=1)
    try:
        mid = add_member(admin, name, str(gid))[0]
        click(admin, "admin/admin_group.aspx", group, "DeleteBtn")
        assert db("Select Count(*) From Groups Where Groupid=?", gid) == [(0,)]
        assert db("Select Groupid From Member Where Memberid=?", mid) == [(0,)]
    finally:
        db("Delete From Member Where MemberName=?", name)
        db("Delete From Groups Where Groupid=?", gid)
