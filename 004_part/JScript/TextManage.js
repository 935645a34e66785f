// Loaded by shownews and remark (shownews.aspx.cs, remark.aspx.cs); nothing in the code calls into it.
