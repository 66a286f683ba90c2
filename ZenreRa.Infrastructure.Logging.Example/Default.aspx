<%@ Page Language="C#" %>
<% throw new InvalidOperationException("The page failed", new ArgumentException("The inner cause")); %>
