// Loaded by the pages with a date box (BulletinAdd/Edit, MemberAdd/Edit, MemberReg, MemberModify); nothing in the code calls into it: dates are typed.
