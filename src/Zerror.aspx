<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zerror" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>提示</title>
    <link rel="stylesheet" href="css/site.css" />
</head>
<body>
    <div class="msgbox"><%=TJXX%></div>
</body>
</html>
