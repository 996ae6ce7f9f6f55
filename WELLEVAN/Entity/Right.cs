namespace WELLEVAN.Entity
{
    /// <summary>
    /// 用户组权限. group_rights 为五位数字, 依次是 浏览、发表、编辑、删除、上传 的级别,
    /// 如 "33333" (管理员), "11000" (游客).
    /// </summary>
    public class Right
    {
        public Right(string rights)
        {
            View = Level(rights, 0);
            Post = Level(rights, 1);
            Edit = Level(rights, 2);
            Delete = Level(rights, 3);
            Upload = Level(rights, 4);
        }

        /// <summary>
        /// 1 公开及登录可见日志, 2 隐藏日志, 3 个人日志
        /// </summary>
        public int View { get; set; }
        /// <summary>
        /// 1 发表评论, 2 发表日志
        /// </summary>
        public int Post { get; set; }
        /// <summary>
        /// 1 自己的, 2 所有的
        /// </summary>
        public int Edit { get; set; }
        /// <summary>
        /// 1 自己的, 2 所有的
        /// </summary>
        public int Delete { get; set; }
        public int Upload { get; set; }

        private static int Level(string rights, int index)
        {
            if (rights == null || rights.Length <= index || !char.IsDigit(rights[index]))
            {
                return 0;
            }
            return rights[index] - '0';
        }
    }
}
