# The member pages: registration, sign-in, profile, lost password, member news, upload, mail and the captcha.
import base64, email, hashlib, os, re, struct, zlib
from conftest import MAIL_LOG, SITE, db, fields, member_login, post, tag, url

# A white 48x48 JPEG.
PHOTO = base64.b64decode(
    "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAgGBgcGBQgHBwcJCQgKDBQNDAsLDBkSEw8UHRofHh0aHBwgJC4nICIsIxwcKDcpLDAxNDQ0Hyc5PTgy"
    "PC4zNDL/2wBDAQkJCQwLDBgNDRgyIRwhMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjL/wAARCAAwADAD"
    "ASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKB"
    "kaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZ"
    "mqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQF"
    "BgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5"
    "OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX"
    "2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD3+iiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKAP//Z")




def register(s, name=None, email=None):
    """Registers a member through the form; the session then holds the member's cookies."""
    name = name or "m6" + tag()
    r = s.get(url("memberreg.aspx?agree=1"))
    data = {"MemberNameTxt": name, "MemberPassTxt": "pw123", "ReMemberPassTxt": "pw123",
            "EmailTxt": email or name + "@mail.test", "QuestionTxt": "宠物的名字", "AnswerTxt": "小白"}
    return name, post(s, "memberreg.aspx?agree=1", data, "RegBtn", page=r)


def callback(s, path, arg, page):
    """A client callback as WebForm_DoCallback sends it, with the argument escape()d by the page's script."""
    escaped = "".join(c if c.isascii() and (c.isalnum() or c in "@*_+-./") else
                      "%%%02X" % ord(c) if ord(c) < 256 else "%%u%04X" % ord(c) for c in arg)
    data = {"__CALLBACKID": "__Page", "__CALLBACKPARAM": escaped}
    return post(s, path, data, page=page).text


def set_config(name, value):
    """Sets one value of Config/AppConfig.config; returns the old one."""
    path = os.path.join(SITE, "Config", "AppConfig.config")
    text = open(path, encoding="utf-8").read()
    old = re.search('<%s value="([^"]*)"' % name, text).group(1)
    open(path, "w", encoding="utf-8").write(text.replace('<%s value="%s"' % (name, old), '<%s value="%s"' % (name, value)))
    return old


def test_register_then_sign_in(s):
    name, r = register(s)
    assert r.url == url("index.aspx") and s.cookies.get("MemberName") == name
    assert db("Select Email,Answer From Member Where MemberName=?", name) == [(name + "@mail.test", "小白")]
    s.cookies.clear()
    r = member_login(s, name, "pw123")
    assert r.url == url("memberlogin.aspx?log=pass") and "登陆成功" in r.text
    assert s.cookies.get("MemberPass") == hashlib.md5(b"pw123").hexdigest().upper()
    assert "<strong>%s</strong>" % name in s.get(url("Utility/LoginFrame.aspx")).text
    s.get(url("memberlogout.aspx"))
    assert s.cookies.get("MemberName") is None and 'name="MemberNameTxt"' in s.get(url("Utility/LoginFrame.aspx")).text


def test_wrong_password_refused_and_locked_member_signed_out(s):
    name, _ = register(s)
    db("Update Member Set MemberLock=-1 Where MemberName=?", name)
    assert 'name="MemberNameTxt"' in s.get(url("Utility/LoginFrame.aspx")).text and s.cookies.get("MemberName") is None
    assert member_login(s, name, "pw123").url == url("memberlogin.aspx?log=lock")
    db("Update Member Set MemberLock=0 Where MemberName=?", name)
    assert member_login(s, name, "other").url == url("memberlogin.aspx?log=error")


def test_taken_name_refused(s):
    name, _ = register(s)
    _, r = register(s, name, "other" + tag() + "@mail.test")
    assert r.url == url("error.aspx?error=reg")
    assert len(db("Select Memberid From Member Where MemberName=?", name)) == 1


def test_edit_profile_field(s):
    name, _ = register(s)
    r = post(s, "membermodify.aspx", {"RealNameTxt": "张三", "JobDrop": "教师"}, "EditBtn")
    assert r.url == url("index.aspx")
    assert db("Select RealName,Job,Answer From Member Where MemberName=?", name) == [("张三", "教师", "小白")]
    page = s.get(url("membermodify.aspx")).text
    assert 'value="张三"' in page and '<option selected="selected" value="教师">' in page


def test_reset_lost_password(s):
    name, _ = register(s)
    s.cookies.clear()
    page = s.get(url("memberlostpass.aspx"))
    email = name + "@mail.test"
    assert callback(s, "memberlostpass.aspx", email, page).endswith("宠物的名字")
    assert callback(s, "memberlostpass.aspx", email + "\n大黄", page).endswith("|")
    assert callback(s, "memberlostpass.aspx", email + "\n小白", page).endswith("True")
    post(s, "memberlostpass.aspx", {"EmailTxt": email, "AnswerTxt": "大黄", "NewPassTxt": "wrong1"}, "NewPassBtn", page=page)
    assert member_login(s, name, "wrong1").url == url("memberlogin.aspx?log=error")
    r = post(s, "memberlostpass.aspx", {"EmailTxt": email, "AnswerTxt": "小白", "NewPassTxt": "new123"}, "NewPassBtn", page=page)
    assert r.url == url("index.aspx") and s.cookies.get("MemberName") == name
    assert member_login(s, name, "new123").url == url("memberlogin.aspx?log=pass")


def test_member_list_and_profile(s):
    name, _ = register(s)
    t = tag()
    db("Insert Into Article (Classid,Title,Content,Summary,AddUserName) Values (0,?,'页<caption>文','摘要',?)", "员" + t, name)
    mid = db("Select Memberid From Member Where MemberName=?", name)[0][0]
    r = s.get(url("memberlist.aspx"), params={"who": name})
    assert 'href="memberprofile.aspx?id=%d"' % mid in r.text and "查看所有会员" in r.text
    r = s.get(url("memberprofile.aspx?id=%d" % mid))
    assert name + " 的个人资料" in r.text and "员" + t in r.text


def test_submit_two_page_news(s, admin):
    name, _ = register(s)
    t = tag()
    db("Update Member Set Vip=-1 Where MemberName=?", name)
    db("Insert Into aClass (ClassName) Values (?)", "稿" + t)
    post(admin, "admin/admin_maintain.aspx", button="UpdateCacheBtn")
    page = s.get(url("newsadd.aspx"))
    cid = re.search(r'<option value="(\d+)">[^<]*稿%s</option>' % t, page.text).group(1)
    assert callback(s, "newsadd.aspx", "1,0,1,%s&第一页<caption>甲文%s" % (name, t), page).endswith("1,1&")
    r = post(s, "newsadd.aspx", {"ClassDrop": cid, "TitleTxt": "稿" + t, "SummaryTxt": "摘要", "PageCaption": "1,2&第二页",
                                 "PageContent": "乙文" + t}, "ArticleAddBtn", page=page)
    assert r.url == url("index.aspx")
    assert db("Select Classid,Content,AddUserName From Article_nc Where Title=?", "稿" + t) == \
        [(int(cid), "第一页<caption>甲文%s<page>第二页<caption>乙文%s" % (t, t), name)]


def test_delete_second_page_of_news(s):
    name, _ = register(s)
    t = tag()
    db("Update Member Set Vip=-1 Where MemberName=?", name)
    page = s.get(url("newsadd.aspx"))
    callback(s, "newsadd.aspx", "1,0,1,%s&第一页<caption>甲'+文%s" % (name, t), page)
    assert callback(s, "newsadd.aspx", "0,1,2,%s&" % name, page).endswith("0,0,1&第一页<caption>甲'+文%s" % t)


def test_news_refused_once_vip_is_withdrawn(s):
    name, _ = register(s)
    t = tag()
    db("Update Member Set Vip=-1 Where MemberName=?", name)
    page = s.get(url("newsadd.aspx"))
    cid = re.search(r'name="ClassDrop".*?<option value="([1-9]\d*)"', page.text, re.S).group(1)
    db("Update Member Set Vip=0 Where MemberName=?", name)
    r = post(s, "newsadd.aspx", {"ClassDrop": cid, "TitleTxt": "稿" + t, "SummaryTxt": "摘要", "PageCaption": "0,1&第一页",
                                 "PageContent": "甲文"}, "ArticleAddBtn", page=page)
    assert r.url == url("error.aspx?error=notvip")
    assert db("Select count(*) From Article_nc Where Title=?", "稿" + t) == [(0,)]


def png(w, h):
    """A black RGB PNG."""
    chunk = lambda kind, data: struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    rows = b"".join(b"\0" + b"\0" * 3 * w for _ in range(h))
    return b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 2, 0, 0, 0)) + \
        chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b"")


def test_upload_image_with_watermark(s):
    register(s)
    mark = os.path.join(SITE, "UpLoad", "mark%s.png" % tag())
    open(mark, "wb").write(png(8, 8))
    old = set_config("Mark", "UpLoad/" + os.path.basename(mark))
    try:
        page = s.get(url("Utility/upfiles.aspx"))
        f = fields(page.text)
        f["UploadBtn"] = "x"
        r = s.post(page.url, data=f, files={"FileUpld": ("photo.jpg", PHOTO, "image/jpeg")})
    finally:
        set_config("Mark", old)
        os.remove(mark)
    stored = re.search(r'value="(UpLoad/\d{14}\.JPG)"', r.text).group(1)
    data = s.get(url(stored)).content
    os.remove(os.path.join(SITE, stored))
    assert data[:2] == b"\xff\xd8" and data != PHOTO


def mails():
    """The messages the local mail server received: (recipient, decoded body)."""
    text = open(MAIL_LOG, encoding="utf-8", errors="replace").read()
    found = [email.message_from_string(m.strip()) for m in re.findall(r"MESSAGE FOLLOWS -+\n(.*?)-+ END MESSAGE", text, re.S)]
    return [(m["To"], m.get_payload(decode=True).decode("utf-8")) for m in found]


def test_recommend_by_mail(s):
    register(s)
    t = tag()
    db("Insert Into Article (Classid,Title,Content,Summary) Values (0,?,'页<caption>文','摘要')", "荐" + t)
    aid = db("Select Articleid From Article Where Title=?", "荐" + t)[0][0]
    data = {"UserNameTxt": "小明", "MailFromTxt": "me@mail.test", "MailToTxt": "friend%s@localhost,copy%s@localhost" % (t, t)}
    page = s.get(url("Utility/Mail.aspx?id=%d" % aid))
    r = post(s, page.url, data, "MailSendBtn", page=page)
    assert "邮件已发送成功" in r.text
    body = dict(mails())["friend%s@localhost, copy%s@localhost" % (t, t)]
    assert "小明" in body and "《荐%s》" % t in body and "/shownews.aspx?id=%d" % aid in body
    r = post(s, page.url, dict(data, MailToTxt="again%s@localhost" % t), "MailSendBtn", page=page)
    assert "60秒内只能推荐一次" in r.text
    assert "again%s@localhost" % t not in dict(mails())


def test_recommend_refused_once_the_password_changed(s):
    name, _ = register(s)
    db("Insert Into Article (Classid,Title,Content,Summary) Values (0,'荐','页<caption>文','摘要')")
    page = s.get(url("Utility/Mail.aspx?id=%d" % db("Select Max(Articleid) From Article")[0][0]))
    db("Update Member Set MemberPass=? Where MemberName=?", hashlib.md5(b"other1").hexdigest().upper(), name)
    data = {"UserNameTxt": "小明", "MailFromTxt": "me@mail.test", "MailToTxt": "friend@localhost"}
    assert "未登录用户无法使用此服务" in post(s, page.url, data, "MailSendBtn", page=page).text


def test_captcha_is_a_gif_whose_code_stays_on_the_server(s):
    r = s.get(url("Utility/VerifyImg.aspx"))
    assert r.headers["Content-Type"].startswith("image/gif") and r.content[:4] == b"GIF8"
    assert "ValiCode" not in r.cookies


def test_weekday_styles_written(admin, s):
    page = admin.get(url("Utility/StyleConfig.aspx"))
    old = fields(page.text)["MondayStyleTxt"]
    r = post(admin, "Utility/StyleConfig.aspx", {"MondayStyleTxt": "Styles/Monday.css"}, "AdvancedStyleBtn", page=page)
    assert "self.close()" in r.text and set_config("MondayStyle", old) == "Styles/Monday.css"
    assert "self.close()" in s.get(url("Utility/StyleConfig.aspx")).text
