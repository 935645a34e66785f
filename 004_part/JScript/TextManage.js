// Loaded by shownews and remark (shownews.aspx.cs, remark.2.aspx.cs); nothing in the code calls into it.
