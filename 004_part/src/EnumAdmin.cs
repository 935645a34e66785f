// 文章管理区域, 其名称同为权限字段及表名
public enum EnumAdmin
{
	Article,
	Article_nc
}
