<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_Admin_ResetNum" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th colspan="4">数据统计</th></tr>
	<tr class="tdbg"><td>公告总数：</td><td><%= State.BulletinNum %></td><td>过期公告：</td><td><%= State.BulletinEnd %></td></tr>
	<tr class="tdbg"><td>分类总数：</td><td><%= State.ClassNum %></td><td>图片分类：</td><td><%= State.ImgClassNum %></td></tr>
	<tr class="tdbg"><td>新闻总数：</td><td><%= State.NewsNum %></td><td>图片新闻：</td><td><%= State.ImgNewsNum %></td></tr>
	<tr class="tdbg"><td>待审核新闻：</td><td><%= State.UncheckNewsNum %></td><td>专题总数：</td><td><%= State.TopicNum %></td></tr>
	<tr class="tdbg"><td>关键字总数：</td><td><%= State.KeyNum %></td><td>评论总数：</td><td><%= State.RemarkNum %></td></tr>
	<tr class="tdbg"><td>友情链接：</td><td><%= State.LinkNum %></td><td>已审核链接：</td><td><%= State.PassLinkNum %></td></tr>
	<tr class="tdbg"><td>调查总数：</td><td><%= State.PollNum %></td><td>首页调查：</td><td><%= State.PollIndexNum %></td></tr>
	<tr class="tdbg"><td>会员总数：</td><td><%= State.MemberNum %></td><td>管理员：</td><td><%= State.AdminNum %></td></tr>
	<tr class="tdbg"><td>VIP会员：</td><td><%= State.VipNum %></td><td>锁定会员：</td><td><%= State.MemberLockNum %></td></tr>
	<tr class="tdbg"><td>会员组：</td><td><%= State.GroupNum %></td><td>网站留言：</td><td><%= State.MessageNum %></td></tr>
	<tr class="tdbg"><td>导航菜单：</td><td><%= State.PopMenuNum %></td><td>今日访问量：</td><td><%= State.AccessNum %></td></tr>
	<tr class="tdbg"><td>当前在线：</td><td><%= State.OnLine %></td><td></td><td></td></tr>
</table>
</body>
</html>
